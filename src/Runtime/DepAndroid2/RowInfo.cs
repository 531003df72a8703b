/*
 * Defines a chain of row classes, each inheriting the one before and adding one string column.
 * Each column is a protected backing field and a property whose setter stores the value and then
 * raises a change notification for that one property through the inherited RaisePropertyChanged.
 */
using Android.Content;
using Android.Widget;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    /// <summary>
    /// Each class adds one string column to the one before it, so RowInfoN carries Data2 to DataN
    /// plus whatever RowInfo1 holds.
    /// </summary>
    public class RowInfo2 : RowInfo1
    {
        /// <summary>
        /// The field is protected, so a subclass can write it directly, which skips the
        /// notification that the Data2 setter raises.
        /// </summary>
        protected string _data2;
        
        public string Data2
        {
            get { return _data2; }
            // The name passed to RaisePropertyChanged must match the property name exactly, or
            // bound cells will not refresh. The same holds in every class below.
            set { _data2 = value; RaisePropertyChanged("Data2"); }
        }
    }

    public class RowInfo3 : RowInfo2
    {
        protected string _data3;

        public string Data3
        {
            get { return _data3; }
            // The field is assigned before the notification, so a listener that reads Data3 in
            // response already sees the new value.
            set { _data3 = value; RaisePropertyChanged("Data3"); }
        }
    }

    public class RowInfo4 : RowInfo3
    {
        protected string _data4;

        public string Data4
        {
            get { return _data4; }
            set { _data4 = value; RaisePropertyChanged("Data4"); }
        }
    }

    public class RowInfo5 : RowInfo4
    {
        protected string _data5;

        public string Data5
        {
            get { return _data5; }
            set { _data5 = value; RaisePropertyChanged("Data5"); }
        }
    }

    public class RowInfo6 : RowInfo5
    {
        protected string _data6;

        public string Data6
        {
            get { return _data6; }
            set { _data6 = value; RaisePropertyChanged("Data6"); }
        }
    }

    public class RowInfo7 : RowInfo6
    {
        protected string _data7;

        public string Data7
        {
            get { return _data7; }
            set { _data7 = value; RaisePropertyChanged("Data7"); }
        }
    }

    public class RowInfo8 : RowInfo7
    {
        protected string _data8;

        public string Data8
        {
            get { return _data8; }
            set { _data8 = value; RaisePropertyChanged("Data8"); }
        }
    }

    public class RowInfo9 : RowInfo8
    {
        protected string _data9;

        public string Data9
        {
            get { return _data9; }
            set { _data9 = value; RaisePropertyChanged("Data9"); }
        }
    }

    /// <summary>
    /// Last class in the chain, with nine string columns of its own from Data2 to Data10.
    /// </summary>
    public class RowInfo10 : RowInfo9
    {
        protected string _data10;

        public string Data10
        {
            get { return _data10; }
            // The notification fires on every assignment, even when the new value equals the old
            // one.
            set { _data10 = value; RaisePropertyChanged("Data10"); }
        }
    }
}
