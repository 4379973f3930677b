using System.Windows;
using System.Windows.Controls;

namespace Accounts
{
    /// <summary>
    /// A small dialog that edits a standard's source as its backslash-separated segments, one box
    /// each, seeded from the current source; the last box takes the rest of it. OK closes it with
    /// true from ShowDialog.
    /// </summary>
    public abstract class SegmentDialog : Window
    {
        private readonly TextBox[] segmentBoxes;

        protected SegmentDialog(string source, params string[] labels)
        {
            Title = "Standard Source";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            string[] parts = (source ?? string.Empty).Split(new[] { '\\' }, labels.Length);
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            segmentBoxes = new TextBox[labels.Length];
            for (int i = 0; i < labels.Length; i++)
            {
                segmentBoxes[i] = new TextBox { Width = 250, Margin = new Thickness(0, 2, 0, 8), Text = i < parts.Length ? parts[i] : string.Empty };
                panel.Children.Add(new TextBlock { Text = labels[i] });
                panel.Children.Add(segmentBoxes[i]);
            }

            Button okButton = new Button { Content = "OK", Width = 80, HorizontalAlignment = HorizontalAlignment.Right, IsDefault = true };
            okButton.Click += (sender, e) => DialogResult = true;
            panel.Children.Add(okButton);
            Content = panel;
        }

        protected string GetSegment(int index)
        {
            return segmentBoxes[index].Text;
        }
    }

    /// <summary>
    /// A source of three segments, region\bucket\folder, as the S3 retrieval splits it.
    /// </summary>
    public sealed class TripleSegmentDialog : SegmentDialog
    {
        public TripleSegmentDialog(string source) : base(source, "Region", "Bucket", "Folder")
        {
        }

        public string GetFirstSegment()
        {
            return GetSegment(0);
        }

        public string GetSecondSegment()
        {
            return GetSegment(1);
        }

        public string GetThirdSegment()
        {
            return GetSegment(2);
        }
    }

    /// <summary>
    /// A source of two segments, bucket\folder, as the Cloud Storage retrieval splits it.
    /// </summary>
    public sealed class PairSegmentDialog : SegmentDialog
    {
        public PairSegmentDialog(string source) : base(source, "Bucket", "Folder")
        {
        }

        public string GetFirstSegment()
        {
            return GetSegment(0);
        }

        public string GetSecondSegment()
        {
            return GetSegment(1);
        }
    }
}
