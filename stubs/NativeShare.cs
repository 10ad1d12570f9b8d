// Stand-in for the NativeShare plug-in: the phone's share sheet; Share prints what it would share.
using UnityEngine;

public class NativeShare
{
    string File;
    string Subject;
    string Title;
    string Text;

    public NativeShare AddFile(string FilePath)
    {
        File = FilePath;
        return this;
    }

    public NativeShare SetSubject(string Subject)
    {
        this.Subject = Subject;
        return this;
    }

    public NativeShare SetTitle(string Title)
    {
        this.Title = Title;
        return this;
    }

    public NativeShare SetText(string Text)
    {
        this.Text = Text;
        return this;
    }

    public void Share()
    {
        Debug.Log("share: subject \"" + Subject + "\", title \"" + Title + "\", text \"" + Text + "\", file " + File);
    }
}
