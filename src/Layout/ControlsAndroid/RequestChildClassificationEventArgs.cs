/*
 * Carries a classification request: a parent code, the requesting bound control, and a
 * RetrieveClassificationsDelegate.
 */
using System;
using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
	public class RequestChildClassificationEventArgs : EventArgs
	{
		public string ParentCode;
		public IBindToDataObject control;
		public RetrieveClassificationsDelegate Delegate;

		public RequestChildClassificationEventArgs()
		{
		}
	}
}
