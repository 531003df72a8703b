/*
 * Callback signature for display-message events carrying DisplayMessageEventArgs; sender resolves
 * to System.Object through the using System directive.
 */
using System;
using Android.Runtime;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Shared.App;
using PritaNor.Blaise.Runtime.DataEntry.Shared;

namespace PritaNor.Blaise.Runtime.AndroidConversion
{
    public delegate void DisplayMessageEventHandler(Object sender, DisplayMessageEventArgs e);
}
