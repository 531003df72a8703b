namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    /// <summary>
    /// Who is changing a control's value: the user typing or choosing, or code loading the answer.
    /// Change handlers skip what they did not start.
    /// </summary>
    public enum ChangeOrigine
    {
        None,
        User,
        Data
    }
}
