// Stand-in for the MahApps.Metro and MahApps.Metro.IconPacks members the program calls: the
// FontAwesome icon with its Kind (the four kinds the main menu uses) and the hamburger-menu item
// interface. The icon is drawn as a plain symbol character, not the icon pack's own glyph.
using System.Windows.Controls;

namespace MahApps.Metro.IconPacks
{
    public enum PackIconFontAwesomeKind
    {
        EthernetSolid,
        HomeSolid,
        UserCircleSolid,
        CogSolid
    }

    public class PackIconFontAwesome : TextBlock
    {
        private PackIconFontAwesomeKind kind;

        public PackIconFontAwesomeKind Kind
        {
            get { return kind; }
            set
            {
                kind = value;
                Text = Symbol(value);
            }
        }

        private static string Symbol(PackIconFontAwesomeKind kind)
        {
            switch (kind)
            {
                case PackIconFontAwesomeKind.HomeSolid: return "\u2302";
                case PackIconFontAwesomeKind.UserCircleSolid: return "\u263A";
                case PackIconFontAwesomeKind.CogSolid: return "\u2699";
                default: return "\u21C4";
            }
        }
    }
}

namespace MahApps.Metro.Controls
{
    public interface IHamburgerMenuItemBase
    {
        bool IsVisible { get; set; }
    }
}
