/*
 * Declares two event handler delegate types, each taking a sender and plain EventArgs.
 */
using System;

namespace PritaNor.Blaise.Layout.Resource
{
    public delegate void BeginLoadingTemplatesEventHandler(object sender, EventArgs e);

    public delegate void EndLoadingTemplatesEventHandler(object sender, EventArgs e);
}
