/*
 * Emails a text report over SSL SMTP, with the subject tagged with the game state number and,
 * during middle-UI or in-game states, the user's ID and nickname. Client settings are reapplied on
 * each call, and the message is disposed whether sending succeeds or fails.
 */
using UnityEngine;
using System.Net;
using System.Net.Mail;

public class MailTool : Singleton<MailTool>{

    System.Net.Mail.SmtpClient mailClient = new System.Net.Mail.SmtpClient("smtp.exmail.qq.com");

    static System.Net.Security.RemoteCertificateValidationCallback fp;

    public void SendMailToDataCollect(string strContent)
    {
        mailClient.Credentials = new System.Net.NetworkCredential("datacollect@mail.example", "YOUR_SMTP_PASSWORD");
        mailClient.EnableSsl = true;

        mailClient.Timeout = 20000;
        mailClient.UseDefaultCredentials = false;
        System.Net.Mail.MailMessage mailMessage = new System.Net.Mail.MailMessage(new System.Net.Mail.MailAddress("datacollect@mail.example"), new System.Net.Mail.MailAddress("datacollect@mail.example"));

        mailMessage.Body = strContent;

        gameConfig.GameState state = gameInfo.getInstance().CurrentState;
        string strState = "(State:" + (int)state;

        // Other states just close the bracket after the number, e.g. "(State:2)".
        if (state == gameConfig.GameState.OnMiddleUI || state == gameConfig.GameState.OnGame)
        {
            strState += "; UserID:" + gameInfo.getInstance().UserId + "; NickName:" + gameInfo.getInstance().UserSelf.NickName + ")";
        }
        else
            strState += ")";
        mailMessage.Subject = "daldavex:" + strState;
        // The body is sent as HTML, so any markup in strContent is rendered.
        mailMessage.IsBodyHtml = true;

        try
        {
            // Send blocks for up to the 20-second timeout; only SmtpException is caught and
            // logged, and anything else propagates after disposal.
            mailClient.Send(mailMessage);
        }
        catch(SmtpException ex)
        {
            Debug.Log("Expection: \n"+ex.ToString());
        }
        finally
        {
            mailMessage.Dispose();
        }
        
    }
}
