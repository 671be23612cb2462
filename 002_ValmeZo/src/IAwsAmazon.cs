/*
 * Contract for sending messages and mail and for building an Amazon key from an access key and a
 * secret key.
 */
using System;
using System.Net.Mail;

namespace ValmeZo
{
    public interface IAwsAmazon
    {
        void TrySendMessageSydadex(string subject, string body, Exception ex = null);
        IAmazonKey CreateAmazonKey(string accessKey, string secretKey);
        void SendSesMail(MailMessage message);
    }
}
