/*
 * Modal sign-in window: in trial mode it compares the typed name and password with fixed
 * StringTable entries, and otherwise it authenticates against an Amazon Cognito user pool using
 * SRP. The Sign In button and Return in the password box take the same path. Success sets the
 * static IsAuthenticated flag, stores the user name and sets DialogResult, which closes the
 * dialog. The Cognito path answers new-password challenges by prompting on the UI thread, then
 * accepts the user only when the custom:OrganizationId attribute equals
 * GlobalVariables.organizationCode.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Xml;
using Amazon;
using Amazon.CognitoIdentityProvider;
using Amazon.CognitoIdentityProvider.Model;
using Amazon.Extensions.CognitoAuthentication;
using Amazon.Runtime;
using Harmony.Common;

namespace Accounts
{
	public sealed partial class LoginWindow : Window
	{
		/// <summary>
		/// Static, so it is shared by every LoginWindow and keeps its value after the window
		/// closes; this class sets it only to true, on the two success paths.
		/// </summary>
		public static bool IsAuthenticated;

		/// <summary>
		/// Set only after a successful sign-in, so a caller reading GetUserName after ShowDialog
		/// gets the accepted name, or null if sign-in never succeeded.
		/// </summary>
		private string userName;

		/// <summary>
		/// Holds the latest Cognito reply; each challenge response replaces it, so the loop in
		/// AuthenticateAsync always tests the newest one.
		/// </summary>
		private AuthFlowResponse authResponse;

		public LoginWindow()
		{
			InitializeComponent();
		}

		public string GetUserName()
		{
			return userName;
		}

		public void SetUserName(string value)
		{
			userName = value;
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			Window mainWindow = Application.Current.MainWindow;
			base.Left = mainWindow.Left + (mainWindow.Width - base.ActualWidth) / 2.0;
			base.Top = mainWindow.Top + (mainWindow.Height - base.ActualHeight) / 2.0;
			UserNameInput.Focus();
			StatusText.Text = StringTable.cs(607453091);
		}

		private void OnWindowKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				Close();
			}
		}

		private void OnSignInClick(object sender, RoutedEventArgs e)
		{
			try
			{
				// Clears the previous message but not its colour, so Foreground keeps whatever the
				// last message set.
				StatusText.Text = string.Empty;
				if (GlobalVariables.trialMode)
				{
					SignInTrial();
				}
				else
				{
					// SignIn is async void and returns at its first await, so failures after that
					// are caught inside SignIn, not by the catch below.
					SignIn();
				}
			}
			catch (Exception ex)
			{
				SolutionTools.Log(StringTable.cs(607451247) + ex.Message);
				StatusText.Text = StringTable.cs(607452355);
				StatusText.Foreground = Brushes.Red;
			}
		}

		private void OnPasswordKeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// Only Return starts a sign-in; other keys are ignored here.
				if (e.Key == Key.Return)
				{
					StatusText.Text = string.Empty;
					if (GlobalVariables.trialMode)
					{
						SignInTrial();
					}
					else
					{
						SignIn();
					}
				}
			}
			catch (Exception ex)
			{
				SolutionTools.Log(StringTable.cs(607451247) + ex.Message);
				StatusText.Text = StringTable.cs(607452355);
				StatusText.Foreground = Brushes.Red;
			}
		}

		private void SignInTrial()
		{
			try
			{
				// Both fields must match their fixed entries, and the same failure text is shown
				// whichever one differs.
				if (UserNameInput.Text != StringTable.cs(607452250) || PasswordInput.Password != StringTable.cs(607452233))
				{
					StatusText.Text = StringTable.cs(607452355);
					StatusText.Foreground = Brushes.Red;
				}
				else
				{
					IsAuthenticated = true;
					SetUserName(StringTable.cs(607452250));
					DialogResult = true;
				}
			}
			catch (Exception ex)
			{
				SolutionTools.Log(StringTable.cs(607451194) + ex.Message);
				StatusText.Text = StringTable.cs(607452355);
				StatusText.Foreground = Brushes.Red;
			}
		}

		private async void SignIn()
		{
			try
			{
				// This await has no ConfigureAwait, so execution resumes on the UI thread and the
				// controls below can be updated safely.
				if (!await AuthenticateAsync(UserNameInput.Text, PasswordInput.Password))
				{
					StatusText.Text = StringTable.cs(607452355);
					StatusText.Foreground = Brushes.Red;
					return;
				}
				IsAuthenticated = true;
				// UserNameInput is read again after the await, so the stored name is whatever the
				// box holds at this point.
				SetUserName(UserNameInput.Text);
				DialogResult = true;
			}
			catch (Exception ex)
			{
				SolutionTools.Log(StringTable.cs(607452319) + ex.Message);
				StatusText.Text = StringTable.cs(607452355);
				StatusText.Foreground = Brushes.Red;
			}
		}

		private async Task<bool> AuthenticateAsync(string name, string password)
		{
			// The same UserContext is handed to PasswordChangeContext so that the password prompt
			// shows this user name.
			UserContext user = new UserContext();
			user.UserName = name;
			try
			{
				AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(new AnonymousAWSCredentials(), RegionEndpoint.USEast2);
				XmlDocument xmlDocument = new XmlDocument();
				// Pool and client ids come from an embedded XML resource; a missing resource or
				// element throws and ends in the catch, which returns false.
				xmlDocument.Load(Assembly.GetExecutingAssembly().GetManifestResourceStream(StringTable.cs(607452510)));
				XmlElement documentElement = xmlDocument.DocumentElement;
				string poolId = documentElement[StringTable.cs(607452533)].InnerText;
				string clientId = documentElement[StringTable.cs(607452514)].InnerText;
				CognitoUserPool userPool = new CognitoUserPool(poolId, clientId, provider);
				CognitoUser cognitoUser = new CognitoUser(user.UserName, clientId, userPool, provider);
				authResponse = await cognitoUser.StartWithSrpAuthAsync(new InitiateSrpAuthRequest
				{
					Password = password
				}).ConfigureAwait(false);
				// Repeats while Cognito replies with a challenge instead of tokens; only
				// NEW_PASSWORD_REQUIRED is handled, and any other challenge leaves the loop
				// without a result.
				while (authResponse.AuthenticationResult == null)
				{
					if (authResponse.ChallengeName != ChallengeNameType.NEW_PASSWORD_REQUIRED)
					{
						SolutionTools.Log(StringTable.cs(607452561));
						break;
					}
					PasswordChangeContext passwordChange = new PasswordChangeContext();
					passwordChange.User = user;
					passwordChange.NewPassword = string.Empty;
					// After ConfigureAwait(false) this code may be on a pool thread, so the dialog
					// is shown through Dispatcher.Invoke, which blocks until the dialog closes.
					Dispatcher.Invoke(new Action(passwordChange.PromptForNewPassword));
					authResponse = await cognitoUser.RespondToNewPasswordRequiredAsync(new RespondToNewPasswordRequiredRequest
					{
						SessionID = authResponse.SessionID,
						NewPassword = passwordChange.NewPassword
					}).ConfigureAwait(false);
					if (authResponse.AuthenticationResult != null)
					{
						UiHelper.ShowOnUiThread(StringTable.cs(607452437), GlobalVariables.appName);
					}
				}
				if (authResponse.AuthenticationResult != null)
				{
					GetUserRequest getUserRequest = new GetUserRequest
					{
						AccessToken = authResponse.AuthenticationResult.AccessToken
					};
					// Takes the first attribute accepted by MatchesUserAttribute; the filter
					// delegate is created once and then reused from DelegateCache.
					AttributeType attributeType = provider.GetUser(getUserRequest).UserAttributes.FirstOrDefault(DelegateCache.UserAttributeFilter ?? (DelegateCache.UserAttributeFilter = new Func<AttributeType, bool>(DelegateCache.Instance.MatchesUserAttribute)));
					if (attributeType != null)
					{
						// Example: a matching attribute whose value equals organizationCode
						// returns true; a different value, or no such attribute, is logged and
						// returns false.
						if (attributeType.Value == GlobalVariables.organizationCode)
						{
							return true;
						}
						SolutionTools.Log(StringTable.cs(607452578));
						return false;
					}
					SolutionTools.Log(StringTable.cs(607452699));
					return false;
				}
				SolutionTools.Log(StringTable.cs(607452705));
				return false;
			}
			catch (Exception ex)
			{
				SolutionTools.Log(StringTable.cs(607452908) + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Runs three checks in order: trial mode, the name's format via PatternMatcher, then
		/// AccountLookup; the first check that fails shows its message and stops.
		/// </summary>
		private async void OnRegisterRequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			StatusText.Text = string.Empty;
			if (GlobalVariables.trialMode)
			{
				StatusText.Text = StringTable.cs(607452842);
				StatusText.Foreground = Brushes.Red;
				return;
			}
			if (!PatternMatcher.IsMatch(UserNameInput.Text))
			{
				StatusText.Text = StringTable.cs(607453048);
				StatusText.Foreground = Brushes.Red;
				return;
			}
			AccountLookup accountLookup = new AccountLookup();
			accountLookup.SetUserName(UserNameInput.Text);
			// RegistrationWindow is opened only when the lookup reports true; otherwise the red
			// message below is shown.
			if (await accountLookup.UserExistsAsync())
			{
				RegistrationWindow registrationWindow = new RegistrationWindow();
				registrationWindow.SetUserName(UserNameInput.Text);
				registrationWindow.ShowDialog();
				// DialogResult is null when the window closes without setting it, and
				// GetValueOrDefault turns that into false.
				if (registrationWindow.DialogResult.GetValueOrDefault())
				{
					StatusText.Text = StringTable.cs(607452971);
					StatusText.Foreground = Brushes.Green;
				}
			}
			else
			{
				StatusText.Text = StringTable.cs(607453173);
				StatusText.Foreground = Brushes.Red;
			}
		}

		private sealed partial class PasswordChangeContext
		{
			public string NewPassword;

			public UserContext User;

			/// <summary>
			/// Shows PasswordDialog for the user and takes the password it stored; a dialog closed
			/// without a valid password leaves it empty.
			/// </summary>
			public void PromptForNewPassword()
			{
				PasswordDialog passwordDialog = new PasswordDialog(User.UserName);
				passwordDialog.ShowDialog();
				NewPassword = passwordDialog.GetStoredValue();
			}
		}

		[Serializable]
		private sealed partial class DelegateCache
		{
			/// <summary>
			/// Filled on first use in AuthenticateAsync and reused by every later call.
			/// </summary>
			public static Func<AttributeType, bool> UserAttributeFilter;

			public static readonly DelegateCache Instance = new DelegateCache();

			/// <summary>
			/// The user attribute that carries the organisation code.
			/// </summary>
			public bool MatchesUserAttribute(AttributeType attribute)
			{
				return attribute.Name == "custom:OrganizationId";
			}
		}

		private sealed class UserContext
		{
			public string UserName;
		}
	}
}
