namespace PritaNor.Blaise.Constants
{
    /// <summary>
    /// Defines the treatments that may occur on a case
    /// </summary>
    public static class CatiTreatments
    {
        /// <summary>
        /// A dial interview
        /// </summary>
        public const string Dial = "Dial";

        /// <summary>
        /// A questionnaire run
        /// </summary>
        public const string Questionnaire = "Questionnaire";

        /// <summary>
        /// After dialing, no-one answered the phone
        /// </summary>
        public const string NoAnswer = "NoAnswer";

        /// <summary>
        /// After dialing, the line was busy
        /// </summary>
        public const string Busy = "Busy";

        /// <summary>
        /// An appointment to call back has been made
        /// </summary>
        public const string Appointment = "Appointment";

        /// <summary>
        /// A period of answering service has been initiated
        /// </summary>
        public const string NonResponse = "NonResponse";

        /// <summary>
        /// After dialing, we ended up on an Answering Service
        /// </summary>
        public const string AnsweringService = "AnsweringService";

        /// <summary>
        /// After dialing, the number was disconnected permanently
        /// </summary>
        public const string Disconnected = "Disconnected";

        /// <summary>
        /// After dialing, various factors could make this case inapproriate for dialing. This dialresult covers all of those circumstances. 
        /// This includes the case that a dialing session was ended without any case being issued
        /// </summary>
        public const string Others = "Others";

    }
}
