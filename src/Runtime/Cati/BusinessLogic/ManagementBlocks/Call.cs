/*
 * Wraps one call block and exposes its five subfields as typed properties, addressed by names
 * relative to that block. Each getter falls back to a default (empty string, 0, MinDbDate or
 * NoCall) when its subfield is missing or unanswered, and each setter writes straight into the
 * subfield. CopyTo transfers only the answered subfields to another ICall, so defaults never
 * overwrite the target.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Extensions;

using BLE = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using BDAC = PritaNor.Blaise.Data.DataStructure;
using BDV = PritaNor.Blaise.Data.DataValues;
using BLEX = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Extensions;
using BBTC = PritaNor.Blaise.Constants.Cati;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks
{
    public class Call : ICall
    {
        /// <summary>
        /// Lists the five subfield names that the properties read, relative to the wrapped block
        /// rather than full paths.
        /// </summary>
        public static List<string> CallRegFieldNames = new List<string>() {
                                                                        "WhoMade", 
                                                                        "DayNumber", 
                                                                        "DialResult", 
                                                                        "DialTime", 
                                                                        "NrOfDials" };

        /// <summary>
        /// This block is the one whose subfields every property and CopyTo read and write.
        /// </summary>
        private readonly BDAC.IBlockField _block;

        public Call(BDAC.IBlockField block)
        {
            _block = block;
        }

        public string WhoMade
        {
            get
            {
                var val = _block.GetFieldValue<BDV.IStringValue>("WhoMade");
                if (val != null && val.AnswerStatus == PritaNor.Blaise.Data.DataValues.AnswerStatus.Response)
                    return val.Value;
                return string.Empty;
            }
            set
            {
                _block.GetFieldValue<BDV.IStringValue>("WhoMade").Value = value;
            }
        }
        public int DayNumber
        {
            get
            {
                var val = _block.GetFieldValue<BDV.IIntegerValue>("DayNumber");
                if (val != null && val.AnswerStatus == PritaNor.Blaise.Data.DataValues.AnswerStatus.Response)
                    return (int)val.Value;  // assuming the day range doesn't exceed int
                return 0;
            }
            set
            {
                _block.GetFieldValue<BDV.IIntegerValue>("DayNumber").Value = value;
            }
        }
        public DateTime DialTime
        {
            get
            {
                var val = _block.GetFieldValue<BDV.ITimeValue>("DialTime");
                if (val != null && val.AnswerStatus == PritaNor.Blaise.Data.DataValues.AnswerStatus.Response)
                    return val.Value;
                // Unlike the time properties in AppMana, the full stored value is returned, and
                // the fallback is MinDbDate rather than MinDbDateUnspecified.
                return BBTC.MinDbDate;
            }
            set
            {
                // The value is written as given; its DateTimeKind is not reset here.
                _block.GetFieldValue<BDV.ITimeValue>("DialTime").Value = value;
            }
        }
        public int NrOfDials
        {
            get
            {
                var val = _block.GetFieldValue<BDV.IIntegerValue>("NrOfDials");
                if (val != null && val.AnswerStatus == PritaNor.Blaise.Data.DataValues.AnswerStatus.Response)
                    return (int)val.Value; // assuming the range of redials doesn't exceed int
                return 0;
            }
            set
            {
                _block.GetFieldValue<BDV.IIntegerValue>("NrOfDials").Value = value;
            }
        }
        public BLE.CallResult DialResult
        {
            get
            {
                var val = _block.GetFieldValue<BDV.IEnumerationValue>("DialResult");
                if (val != null && val.AnswerStatus == PritaNor.Blaise.Data.DataValues.AnswerStatus.Response)
                    return (BLE.CallResult)val.Value;
                // An unanswered or missing result reads as NoCall.
                return BLE.CallResult.NoCall;
            }
            set
            {
                _block.GetFieldValue<BDV.IEnumerationValue>("DialResult").Value = (int)value;
            }
        }

        /// <summary>
        /// Each subfield's AnswerStatus is checked directly instead of going through the getters.
        /// As a result, a subfield left empty in the source leaves the target's value untouched
        /// rather than overwriting it with 0, NoCall or an empty string. All five subfields must
        /// exist, because GetFieldValue results are used without a null check.
        /// </summary>
        public void CopyTo(ICall target)
        {
            if (target == null)
            {
                // A null target fails before any subfield is copied.
                throw new ArgumentNullException("target");
            }

            if (_block.GetFieldValue<BDV.IIntegerValue>("DayNumber").AnswerStatus == BDV.AnswerStatus.Response)
                target.DayNumber = this.DayNumber;

            if (_block.GetFieldValue<BDV.IEnumerationValue>("DialResult").AnswerStatus == BDV.AnswerStatus.Response)
                target.DialResult = this.DialResult;

            if (_block.GetFieldValue<BDV.ITimeValue>("DialTime").AnswerStatus == BDV.AnswerStatus.Response)
                target.DialTime = this.DialTime;

            if (_block.GetFieldValue<BDV.IIntegerValue>("NrOfDials").AnswerStatus == BDV.AnswerStatus.Response)
                target.NrOfDials = this.NrOfDials;

            if (_block.GetFieldValue<BDV.IStringValue>("WhoMade").AnswerStatus == BDV.AnswerStatus.Response)
                target.WhoMade = this.WhoMade;
        }
    }
}
