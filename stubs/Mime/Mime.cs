// Stand-in for LumiSoft.Net.Mime Mime: a MIME message read from an .eml file with MimeKit, or built entity by entity by
// the code and written as a real MIME file with MimeKit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MK = MimeKit;

namespace MailEncoding
{
    public class Mime
    {
        private static readonly HashSet<MK.Text.HtmlTagId> BlockTags = new HashSet<MK.Text.HtmlTagId>
        {
            MK.Text.HtmlTagId.P, MK.Text.HtmlTagId.Div, MK.Text.HtmlTagId.TR, MK.Text.HtmlTagId.LI, MK.Text.HtmlTagId.Table,
            MK.Text.HtmlTagId.UL, MK.Text.HtmlTagId.OL, MK.Text.HtmlTagId.H1, MK.Text.HtmlTagId.H2, MK.Text.HtmlTagId.H3,
            MK.Text.HtmlTagId.H4, MK.Text.HtmlTagId.H5, MK.Text.HtmlTagId.H6, MK.Text.HtmlTagId.BlockQuote, MK.Text.HtmlTagId.Pre
        };

        public Mime()
        {
            MainEntity = new MimeEntity();
        }

        public MimeEntity MainEntity { get; private set; }

        // The main entity followed by all its descendants, depth first.
        public MimeEntity[] MimeEntities
        {
            get
            {
                List<MimeEntity> entities = new List<MimeEntity>();
                Collect(MainEntity, entities);
                return entities.ToArray();
            }
        }

        // Entities with Content-Disposition: attachment or with a file name.
        public MimeEntity[] Attachments
        {
            get { return MimeEntities.Where(e => e.IsAttachment).ToArray(); }
        }

        public string BodyText
        {
            get { return MimeEntities.FirstOrDefault(e => e.IsBody("text/plain"))?.DataText; }
        }

        public string BodyHtml
        {
            get { return MimeEntities.FirstOrDefault(e => e.IsBody("text/html"))?.DataText; }
        }

        // fileName: the path of a MIME (.eml) file.
        public static Mime Parse(string fileName)
        {
            MK.MimeMessage message = MK.MimeMessage.Load(fileName);
            Mime mime = new Mime();
            mime.MainEntity = new MimeEntity(message.Headers, message.Body);
            return mime;
        }

        public void ToFile(string fileName)
        {
            MK.MimeMessage message = new MK.MimeMessage();
            AddAddresses(message.From, MainEntity.From);
            AddAddresses(message.To, MainEntity.To);
            AddAddresses(message.Cc, MainEntity.Cc);
            AddAddresses(message.Bcc, MainEntity.Bcc);
            if (MainEntity.Subject != null)
            {
                message.Subject = MainEntity.Subject;
            }
            if (MainEntity.Date != DateTime.MinValue)
            {
                message.Date = new DateTimeOffset(MainEntity.Date);
            }
            message.Body = MainEntity.ToMimeKit();
            message.WriteTo(fileName);
        }

        // Tags dropped, character references decoded, white space collapsed, a line break for <br> and block elements.
        public static string ConvertHtmlToText(string html)
        {
            StringBuilder text = new StringBuilder();
            MK.Text.HtmlTokenizer tokenizer = new MK.Text.HtmlTokenizer(new StringReader(html));
            bool hidden = false;
            bool space = false;
            while (tokenizer.ReadNextToken(out MK.Text.HtmlToken token))
            {
                if (token is MK.Text.HtmlTagToken tag)
                {
                    if (tag.Id == MK.Text.HtmlTagId.Script || tag.Id == MK.Text.HtmlTagId.Style || tag.Id == MK.Text.HtmlTagId.Title)
                    {
                        hidden = !tag.IsEndTag;
                    }
                    else if (tag.Id == MK.Text.HtmlTagId.Br || (BlockTags.Contains(tag.Id) && text.Length > 0 && text[text.Length - 1] != '\n'))
                    {
                        text.Append("\r\n");
                        space = false;
                    }
                }
                else if (token is MK.Text.HtmlDataToken data && !hidden)
                {
                    foreach (char c in data.Data)
                    {
                        if (char.IsWhiteSpace(c))
                        {
                            space = true;
                            continue;
                        }
                        if (space && text.Length > 0 && text[text.Length - 1] != '\n')
                        {
                            text.Append(' ');
                        }
                        text.Append(c);
                        space = false;
                    }
                }
            }
            return text.ToString().Trim();
        }

        private static void Collect(MimeEntity entity, List<MimeEntity> entities)
        {
            entities.Add(entity);
            foreach (MimeEntity child in entity.ChildEntities.Items)
            {
                Collect(child, entities);
            }
        }

        private static void AddAddresses(MK.InternetAddressList target, AddressList addresses)
        {
            if (addresses == null)
            {
                return;
            }
            foreach (MailboxAddress address in addresses.Items)
            {
                MK.MailboxAddress mailbox;
                try
                {
                    mailbox = new MK.MailboxAddress(address.DisplayName, address.EmailAddress);
                }
                catch (MK.ParseException)
                {
                    // Not an addr-spec (e.g. a bare name): kept as a quoted local part.
                    mailbox = new MK.MailboxAddress(address.DisplayName, "\"" + address.EmailAddress.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
                }
                target.Add(mailbox);
            }
        }
    }
}
