using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Mail;
using Harmony.BatchPrint.Serial.Common;
using Harmony.Encryption;

/// <summary>
/// Static helper with two overloads: one always uses default network credentials, and the other can
/// use a named account. Both report every failure through the log and a false result instead of
/// throwing.
/// </summary>
public class SMTPMailSender
{
	/// <summary>
	///  Function to Send an Mail in HTML format.
	/// </summary>
	/// <param name="sMailSubject">The Mail Subject</param>
	/// <param name="sMailBody">The Mail Body in HTML format.</param>
	/// <param name="sToEmails">The To email Address to which Mail is to be sent.</param>
	/// <param name="sFromEMail">The From email address which should be used as Sender of the Mail.</param>
	/// <param name="sFileAttachment">The Attachment to the Mail.</param>
	/// <param name="sSmtpServer">The SmtpServer which should be used to send Mail.</param>
	/// <param name="iSmtpPort">The SmtpPort which should be used to send Mail.</param>
	/// <param name="bEnableSSL">The flag indicates if SSL should be used while sending Mail.</param>
    public static bool SendHTMLMail(string sMailSubject, string sMailBody, string sToEmails, string sFromEMail
                                , string sFileAttachment, string sSmtpServer, int iSmtpPort, bool bEnableSSL)
    {
        // The log text refers to registry values because callers read these settings from the
        // registry. A port below 1 is treated the same as a missing setting.
        if (string.IsNullOrEmpty(sSmtpServer) || iSmtpPort < 1 || string.IsNullOrEmpty(sFromEMail) || string.IsNullOrEmpty(sToEmails))
        {
            BPSUtilities.WriteLog("Failed to send Mail, Incorrect Values are Registered in Registry. SmtpServer: {0}, SmtpPort: {1}, FromEmail: {2}, ToEmails: {3}",
                                              sSmtpServer, iSmtpPort, sFromEMail, sToEmails);
            BPSUtilities.WriteLog("The Registry Values: SmtpServer, SmtpPort, FromEmail, ToEmails are required to send Mail");
            return false;
        }
        
        // Created before the try block so it is still in scope for the Dispose call in the
        // finally block.
        MailMessage objMailMessage = new MailMessage();

        try
        {
            // Load the To Email address to which We need to send Mail
            string[] sToEmailsArray = sToEmails.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (string sToEmail in sToEmailsArray)
            {
                // MailAddressCollection.Add throws FormatException on a malformed address; the
                // outer catch logs it and the method returns false.
                objMailMessage.To.Add(sToEmail);
            }

            // Splitting with RemoveEmptyEntries means input made only of separators, such as "||",
            // passes the null/empty check but adds no recipients and ends here.
            if (objMailMessage.To.Count == 0)
            {
                BPSUtilities.WriteLog("To Emails are not Registered Correctly. Review your Registry settings. The Registry Key required is ToEmails");
                return false;
            }

            objMailMessage.From = new MailAddress(sFromEMail);
            objMailMessage.Subject = sMailSubject;
            objMailMessage.SubjectEncoding = System.Text.Encoding.UTF8;
            objMailMessage.BodyEncoding = System.Text.Encoding.UTF8;
            objMailMessage.IsBodyHtml = true;
            objMailMessage.Body = sMailBody;
            objMailMessage.Priority = MailPriority.Normal;

            // If we Have attachment Attach it to the Mail Body.
            if (!string.IsNullOrEmpty(sFileAttachment) && System.IO.File.Exists(sFileAttachment))
            {
                // A fixed octet-stream content type is used, so every attachment is sent as
                // generic binary whatever its extension.
                Attachment attachment = new Attachment(sFileAttachment, "application/octet-stream");
                objMailMessage.Attachments.Add(attachment);
            }

            SmtpClient objSMTPClient = new SmtpClient();
            objSMTPClient.Port = iSmtpPort;
            objSMTPClient.Host = sSmtpServer;
            // This overload never sends explicit credentials; the SMTP server must accept the
            // account the service runs under, or anonymous relay.
            objSMTPClient.UseDefaultCredentials = true;
            objSMTPClient.EnableSsl = bEnableSSL;
            objSMTPClient.DeliveryMethod = SmtpDeliveryMethod.Network;
            try
            {
                objSMTPClient.Send(objMailMessage);
                BPSUtilities.WriteLog("Mail Sent to Address {0}", sToEmails);
            }
            catch (SmtpException smtpEx)
            {
                BPSUtilities.WriteLog(String.Format("Exception occurred with Message {0}", smtpEx.Message));
                BPSUtilities.WriteLog(String.Format("Exception occurred with Stack Trace {0}", smtpEx.StackTrace));
                Exception ex = smtpEx;
                // Walks the whole InnerException chain, because SmtpException usually wraps the
                // socket or authentication error that shows the real cause.
                while (ex.InnerException != null)
                {
                    BPSUtilities.WriteLog("**** Inner Exception Details Start ****");
                    BPSUtilities.WriteLog("Inner Exception##: " + ex.InnerException.ToString());
                    ex = ex.InnerException;
                }                
                return false;
            }                 
            finally
            {
                objSMTPClient.Dispose();
            }
        }
        catch (Exception ex)
        {
            BPSUtilities.WriteLog(String.Format("Exception occurred with Message {0}", ex.Message));
            BPSUtilities.WriteLog(String.Format("Exception occurred with Stack Trace {0}", ex.StackTrace));
            while (ex.InnerException != null)
            {
                BPSUtilities.WriteLog("**** Inner Exception Details Start ****");
                BPSUtilities.WriteLog("Inner Exception##: " + ex.InnerException.ToString());
                ex = ex.InnerException;
            }
            return false;
        }
        finally
        {
            // Disposing the message also closes any attachment's file, on every return.
            objMailMessage.Dispose();
        }

        return true;
    }

    /// <summary>
    /// Function to Send an Mail in HTML format.
    /// </summary>
    /// <param name="sMailSubject">The Mail Subject</param>
    /// <param name="sMailBody">The Mail Body in HTML format.</param>
    /// <param name="sToEmails">The To email Address to which Mail is to be sent.</param>
    /// <param name="sFromEMail">The From email address which should be used as Sender of the Mail.</param>
    /// <param name="sFileAttachment">The Attachment to the Mail.</param>
    /// <param name="sSmtpServer">The SmtpServer which should be used to send Mail.</param>
    /// <param name="iSmtpPort">The SmtpPort which should be used to send Mail.</param>
    /// <param name="bEnableSSL">The flag indicates if SSL should be used while sending Mail.</param>
    /// <param name="sUserName">The UserName to be used while sending the mail.</param>
    /// <param name="sEncryptedPassword">The Encrypted Password which should be used to send Mail.</param>
    public static bool SendHTMLMail(string sMailSubject, string sMailBody, string sToEmails, string sFromEMail
                                , string sFileAttachment, string sSmtpServer, int iSmtpPort, bool bEnableSSL
                                , string sUserName, string sEncryptedPassword)
    {
        string sPassword = string.Empty;

        if (!string.IsNullOrEmpty(sUserName) && !string.IsNullOrEmpty(sEncryptedPassword))
        {
            try
            {
                // The server name and user name are passed along with the ciphertext, so the
                // stored password only decrypts for the same server and account it was stored
                // under.
                sPassword = CryptoProvider.GetDecryptedPassword(sSmtpServer, sUserName, sEncryptedPassword);
            }
            catch (Exception ex)
            {
                // A decryption failure is logged but not fatal: sPassword stays empty, and the
                // send below falls back to default network credentials instead of the named
                // account.
                BPSUtilities.WriteLog("Error occurred while Decrypting Password. Error is {0}: {1}", ex.Message, ex.StackTrace);
            }
        }                   

        // Decryption runs before this check, so a missing server still reaches the decryptor (with
        // a null or empty server name) before the method gives up.
        if (string.IsNullOrEmpty(sSmtpServer) || iSmtpPort < 1 || string.IsNullOrEmpty(sFromEMail) || string.IsNullOrEmpty(sToEmails))
        {
            BPSUtilities.WriteLog("Failed to send Mail, Incorrect Values are Registered in Registry. SmtpServer: {0}, SmtpPort: {1}, FromEmail: {2}, ToEmails: {3}",
                                              sSmtpServer, iSmtpPort, sFromEMail, sToEmails);
            BPSUtilities.WriteLog("The Registry Values: SmtpServer, SmtpPort, FromEmail, ToEmails are required to send Mail");
            return false;
        }
        
        MailMessage objMailMessage = new MailMessage();
        try
        {
            // Load the To Email address to which We need to send Mail
            string[] sToEmailsArray = sToEmails.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (string sToEmail in sToEmailsArray)
            {
                objMailMessage.To.Add(sToEmail);
            }

            if (objMailMessage.To.Count == 0)
            {
                BPSUtilities.WriteLog("To Emails are not Registered Correctly. Review your Registry settings. The Registry Key required is ToEmails");
                return false;
            }

            objMailMessage.From = new MailAddress(sFromEMail);
            objMailMessage.Subject = sMailSubject;
            objMailMessage.SubjectEncoding = System.Text.Encoding.UTF8;
            objMailMessage.BodyEncoding = System.Text.Encoding.UTF8;
            objMailMessage.IsBodyHtml = true;
            objMailMessage.Body = sMailBody;
            objMailMessage.Priority = MailPriority.Normal;

            // If we Have attachment Attach it to the Mail Body.
            if (!string.IsNullOrEmpty(sFileAttachment) && System.IO.File.Exists(sFileAttachment))
            {
                Attachment attachment = new Attachment(sFileAttachment, "application/octet-stream");
                objMailMessage.Attachments.Add(attachment);
            }

            SmtpClient objSMTPClient = new SmtpClient();
            // A named credential is used only when decryption produced a non-empty password;
            // otherwise the process's default network login is sent.
            if (!string.IsNullOrEmpty(sUserName) && !string.IsNullOrEmpty(sPassword))
            {
                System.Net.NetworkCredential SMTPUserInfo =
                        new System.Net.NetworkCredential(sUserName, sPassword);
                objSMTPClient.Credentials = SMTPUserInfo;
            }
            else
            {
                objSMTPClient.UseDefaultCredentials = true;
            }

            objSMTPClient.Port = iSmtpPort;
            objSMTPClient.Host = sSmtpServer;
            objSMTPClient.EnableSsl = bEnableSSL;
            objSMTPClient.DeliveryMethod = SmtpDeliveryMethod.Network;
            try
            {
                objSMTPClient.Send(objMailMessage);
                BPSUtilities.WriteLog("Mail Sent to Address {0}", sToEmails);
            }
            catch (SmtpException smtpEx)
            {
                BPSUtilities.WriteLog(String.Format("Exception occurred with Message {0}", smtpEx.Message));
                BPSUtilities.WriteLog(String.Format("Exception occurred with Stack Trace {0}", smtpEx.StackTrace));
                Exception ex = smtpEx;
                while (ex.InnerException != null)
                {
                    BPSUtilities.WriteLog("**** Inner Exception Details Start ****");
                    BPSUtilities.WriteLog("Inner Exception##: " + ex.InnerException.ToString());
                    ex = ex.InnerException;
                }

                
                return false;
            }
            finally
            {
                objSMTPClient.Dispose();
            }
        }
        catch (Exception ex)
        {
            BPSUtilities.WriteLog(String.Format("Exception occurred with Message {0}", ex.Message));
            BPSUtilities.WriteLog(String.Format("Exception occurred with Stack Trace {0}", ex.StackTrace));
            while (ex.InnerException != null)
            {
                BPSUtilities.WriteLog("**** Inner Exception Details Start ****");
                BPSUtilities.WriteLog("Inner Exception##: " + ex.InnerException.ToString());
                ex = ex.InnerException;
            }
            return false;
        }
        finally
        {
            objMailMessage.Dispose();
        }
        return true;
    }
}
