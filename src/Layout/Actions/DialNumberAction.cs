/*
 * Action that carries three string settings: a number, an interviewer and additional info, each of
 * which may hold a conditional value. They are stored as named properties and exposed as XML
 * attributes, which are omitted while a setting holds its default. They are written in order as
 * DialNumber(number,interviewer,info), the same positional order that SetParameters reads.
 */
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    public class DialNumberAction : Action
    {
        public override ActionKind Kind
        {
            get { return ActionKind.DialNumber; }
        }

        internal const string NumberName = "Number";
        internal const string InterviewerName = "Interviewer";
        internal const string AdditionalInfoName = "AdditionalInfo";

        /// <summary>
        /// None of the three properties is styleable; each starts as an empty string and allows a
        /// conditional value.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();
            AddProperty(NumberName, new Property<string>(string.Empty){IsStyleable = false,IsConditionalValueAllowed = true});
            AddProperty(InterviewerName, new Property<string>(string.Empty) { IsStyleable = false, IsConditionalValueAllowed = true });
            AddProperty(AdditionalInfoName, new Property<string>(string.Empty) { IsStyleable = false, IsConditionalValueAllowed = true });
        }

        public Property<string> Number
        {
            get
            {
                return GetProperty(NumberName, true) as Property<string>;
            }
        }

         [System.Xml.Serialization.XmlAttribute(AttributeName = NumberName)]
        public string NumberProperty
        {
            get
            {
                return Number.ToString();
            }
            set
            {
                Number.SetValue(value);
            }
        }

         /// <summary>
         /// The number is written to XML only once it no longer holds its default value;
         /// Interviewer and AdditionalInfo follow the same rule.
         /// </summary>
         public virtual bool ShouldSerializeNumberProperty()
        {
            return !Number.HasDefaultValue;
        }


         public string GetNumber()
         {
             return Number.TypedValue;
         }


         public Property<string> Interviewer
         {
             get
             {
                 return GetProperty(InterviewerName, true) as Property<string>;
             }
         }

         [System.Xml.Serialization.XmlAttribute(AttributeName = InterviewerName)]
         public string InterviewerProperty
         {
             get
             {
                 return Interviewer.ToString();
             }
             set
             {
                 Interviewer.SetValue(value);
             }
         }

         public virtual bool ShouldSerializeInterviewerProperty()
         {
             return !Interviewer.HasDefaultValue;
         }


         public string GetInterviewer()
         {
             return Interviewer.TypedValue;
         }



         public Property<string> AdditionalInfo
         {
             get
             {
                 return GetProperty(AdditionalInfoName, true) as Property<string>;
             }
         }

         [System.Xml.Serialization.XmlAttribute(AttributeName = AdditionalInfoName)]
         public string AdditionalInfoProperty
         {
             get
             {
                 return AdditionalInfo.ToString();
             }
             set
             {
                 AdditionalInfo.SetValue(value);
             }
         }

         public virtual bool ShouldSerializeAdditionalInfoProperty()
         {
             return !AdditionalInfo.HasDefaultValue;
         }


         public string GetAdditionalInfo()
         {
             return AdditionalInfo.TypedValue;
         }
         

        /// <summary>
        /// Each part is handled on its own. Only a value set explicitly passes through
        /// ActionsEventHandler.SetQuotes; a value not set explicitly is written in its own string
        /// form unchanged.
        /// </summary>
        public override string ToString()
        {
            // Number             
            var numberStr = Number.ToString();
            if (Number.UseExplicit)
            {
                numberStr = ActionsEventHandler.SetQuotes(numberStr);
            }

            //Interviewer
            var interviewerStr = Interviewer.ToString();
            if (Interviewer.UseExplicit)
            {
                interviewerStr = ActionsEventHandler.SetQuotes(interviewerStr);
            }

            var additionalInfoStr = AdditionalInfo.ToString();
            if (AdditionalInfo.UseExplicit)
            {
                additionalInfoStr = ActionsEventHandler.SetQuotes(additionalInfoStr);
            }

            return string.Format("DialNumber({0},{1},{2})", numberStr, interviewerStr, additionalInfoStr);
        }

        /// <summary>
        /// Fewer than three parameters changes nothing. With three or more, the first three set the
        /// number, interviewer and additional info in that order, and any extras are ignored.
        /// </summary>
        public override void SetParameters(System.Collections.Generic.List<string> parameters)
        {
            if (parameters.Count >= 3)
            {
                Number.SetValue(parameters[0]);
                Interviewer.SetValue(parameters[1]);
                AdditionalInfo.SetValue(parameters[2]);
            }
        }
 
         /// <summary>
         /// Copies each property through its string form, so the target's SetValue reads it again.
         /// A target of another type is left untouched.
         /// </summary>
         public override void CopyTo(Action target)
        {
             base.CopyTo(target);
             if (target is DialNumberAction)
             {
                 (target as DialNumberAction).Number.SetValue(Number.ToString());
                 (target as DialNumberAction).Interviewer.SetValue(Interviewer.ToString());
                 (target as DialNumberAction).AdditionalInfo.SetValue(AdditionalInfo.ToString());
             }
        }
    }
}
