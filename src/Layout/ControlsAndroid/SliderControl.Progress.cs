using System;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public partial class SliderControl
    {
        /// <summary>
        /// Moves the thumb to the answered value: the inclusive range maps linearly onto progress
        /// 0 to 100 (the inverse of OnStopTrackingTouch).
        /// </summary>
        protected void SetProgress(IDataValue data)
        {
            var numberValue = data as IDataValue<decimal>;
            if (numberValue == null || this._valueRange == 0)
                return;
            this.Progress = System.Convert.ToInt32((numberValue.Value - this._minvalue) * new decimal(100) / this._valueRange);
        }
    }
}
