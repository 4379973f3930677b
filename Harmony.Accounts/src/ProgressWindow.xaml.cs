using System.Windows;

/// <summary>
/// The progress window the pages show while they work: the bar follows the percentage it is given,
/// and 100 closes the window. The pages call it under three names.
/// </summary>
public sealed partial class ProgressWindow : Window
{
    public ProgressWindow()
    {
        InitializeComponent();
    }

    public void UpdateProgress(int percent)
    {
        Bar.Value = percent;
        if (percent >= 100)
        {
            Close();
        }
    }

    public void SetPercent(int percent)
    {
        UpdateProgress(percent);
    }

    public void Close(int percent)
    {
        UpdateProgress(percent);
    }
}
