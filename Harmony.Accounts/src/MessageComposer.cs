/// <summary>
/// Holds a subject and a body string and shows them in a modal information dialog through UiHelper,
/// either the subject alone or the two joined.
/// </summary>
public sealed class MessageComposer 
{

    #region Operational Members

    private string m_sSubject;

    private string m_sBody;
    #endregion

    #region Operational Methods

    public MessageComposer()
    {
    }

    public string GetSubject() 
    {
        return this.m_sSubject;
    }

    public void SetSubject(string sSubject) 
    {
        this.m_sSubject = sSubject;
    }

    public string GetBody() 
    {
        return this.m_sBody;
    }

    public void SetBody(string sBody) 
    {
        this.m_sBody = sBody;
    }

    public void SendSubject() 
    {
        UiHelper.ShowOnUiThread(GetSubject(), "Message");
    }

    public void SendSubjectAndBody() 
    {
        // No separator is added between the parts: subject "Hi" and body "there" display as
        // "Hithere".
        UiHelper.ShowOnUiThread(GetSubject() + GetBody(), "Message");
    }
    #endregion

}
