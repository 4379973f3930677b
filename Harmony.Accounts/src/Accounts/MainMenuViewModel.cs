/*
 * Builds the main window's hamburger-menu model after checking the organization setup and its
 * expiry. The constructor stores the machine name in shared global state and asks AppBootstrap to
 * initialise the organization. It requests application shutdown if that call returns false or if
 * GlobalVariables.expirationDate has passed. It then sets a title that depends on guest
 * organization mode. InitializeMenus reads the same guest flag, so one setting decides both the
 * title and which items appear. The two item collections raise change notifications through
 * NotifyingModel.SetField, while MenuIndex and MenuTitle are plain fields without notification.
 */
using App.Admin;
using Harmony.Common;
using MahApps.Metro.IconPacks;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace Accounts
{
    public sealed class MainMenuViewModel : NotifyingModel
    {
        public MainMenuViewModel()
        {
			try
			{
                GlobalVariables.machineName = Environment.MachineName;
                if (!AppBootstrap.InitialiseOrganization())
                {
                    // No return follows the shutdown request, so the expiry check and the mode
                    // selection below still execute in this constructor.
                    Application.Current.Dispatcher.Invoke(Application.Current.Shutdown);
                }

                // The check uses local time, so an expiration set to yesterday shows the info
                // dialog and then requests shutdown.
                if (GlobalVariables.expirationDate < DateTime.Now)
                {
                    AppBootstrap.ShowInfoDialog();
                    Application.Current.Dispatcher.Invoke(Application.Current.Shutdown);
                }
                
                // Both branches select the first menu entry; only the title differs between guest
                // and normal mode.
                if (GlobalVariables.guestOrganizationMode)
				{
                    MenuIndex = 0;
                    MenuTitle = CallerValidator.cs(607443646);
                }
                else
				{
                    MenuIndex = 0;
                    MenuTitle = CallerValidator.cs(607443804);
				}
            }
			catch (Exception ex)
			{
                // Only the exception message is logged, not the stack trace, and any failure in
                // the checks above ends here.
                SolutionTools.Log(CallerValidator.cs(607443778) + ex.Message);
                Application.Current.Dispatcher.Invoke(Application.Current.Shutdown);
            }

            // This call sits outside the try block, so menus are built even after a caught
            // exception or a shutdown request. An exception thrown here is not handled by this
            // constructor.
            InitializeMenus();
        }

        private int menuIndex;
        public int MenuIndex
        {
            get { return menuIndex; }
            set { menuIndex = value; }
        }

        private string menuTitle;
        public string MenuTitle
        {
            get { return menuTitle; }
            set { menuTitle = value; }
        }

        /// <summary>
        /// Guest mode gets a single About entry; otherwise the list holds profile, About and
        /// item-details entries in that order, each given this view model.
        /// </summary>
        public void InitializeMenus()
        {
			if (GlobalVariables.guestOrganizationMode)
			{
                MenuItems = new ObservableCollection<HamburgerMenuItem>
                {
                    new AboutMenuItem(this)
                    {
                        Icon = new PackIconFontAwesome{ Kind = PackIconFontAwesomeKind.EthernetSolid },
                        Label = CallerValidator.cs(607443935),
                        ToolTip = CallerValidator.cs(607443916)
                    }
                };
            }
			else
			{
                MenuItems = new ObservableCollection<HamburgerMenuItem>
                {
                    new ProfileViewModel(this)
                    {
                        Icon = new PackIconFontAwesome{ Kind = PackIconFontAwesomeKind.HomeSolid },
                        Label = CallerValidator.cs(607443955),
                        ToolTip = CallerValidator.cs(607443939)
                    },
                    new AboutMenuItem(this)
                    {
                        Icon = new PackIconFontAwesome{ Kind = PackIconFontAwesomeKind.EthernetSolid },
                        Label = CallerValidator.cs(607443935),
                        ToolTip = CallerValidator.cs(607443916)
                    },
                    new CompactItemDetailsDialog(this)
                    {
                        Icon = new PackIconFontAwesome{ Kind = PackIconFontAwesomeKind.UserCircleSolid },
                        Label = CallerValidator.cs(607443849),
                        ToolTip = CallerValidator.cs(607443894)
                    }
                };
            }

            // The options list is the same in both modes: one help entry whose label and tooltip
            // come from the same call.
            MenuOptionItems = new ObservableCollection<HamburgerMenuItem>
            {
                new HelpMenuItem(this)
                {
                    Icon = new PackIconFontAwesome{ Kind = PackIconFontAwesomeKind.CogSolid },
                    Label = CallerValidator.cs(607442013),
                    ToolTip = CallerValidator.cs(607442013)
                },
            };
        }

        private ObservableCollection<HamburgerMenuItem> menuItems;
        public ObservableCollection<HamburgerMenuItem> MenuItems 
        {
            get { return menuItems; }
            set
            {
                base.SetField(ref menuItems, value, CallerValidator.cs(607442001));
            }
        }

        private ObservableCollection<HamburgerMenuItem> menuOptionItems;
        public ObservableCollection<HamburgerMenuItem> MenuOptionItems 
        {
            get { return menuOptionItems; }
            set
            {
                base.SetField(ref menuOptionItems, value, CallerValidator.cs(607441985));
            }
        }
    }
}
