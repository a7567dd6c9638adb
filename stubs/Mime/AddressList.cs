// Stand-in for LumiSoft.Net.Mime AddressList and MailboxAddress: the addresses of a From/To/Cc/Bcc header.
using System.Collections.Generic;

namespace MailEncoding
{
    public class AddressList
    {
        private readonly List<MailboxAddress> addresses = new List<MailboxAddress>();

        public int Count
        {
            get { return addresses.Count; }
        }

        public MailboxAddress this[int index]
        {
            get { return addresses[index]; }
        }

        public void Add(MailboxAddress address)
        {
            addresses.Add(address);
        }

        internal IEnumerable<MailboxAddress> Items
        {
            get { return addresses; }
        }
    }

    public class MailboxAddress
    {
        public MailboxAddress(string emailAddress)
            : this("", emailAddress)
        {
        }

        public MailboxAddress(string displayName, string emailAddress)
        {
            DisplayName = displayName ?? "";
            EmailAddress = emailAddress ?? "";
        }

        public string DisplayName { get; }

        public string EmailAddress { get; }

        // ["display-name" ]<local-part@domain>, as LumiSoft writes it.
        public string MailboxString
        {
            get
            {
                string mailbox = "<" + EmailAddress + ">";
                if (DisplayName == "")
                {
                    return mailbox;
                }
                return "\"" + DisplayName.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\" " + mailbox;
            }
        }
    }
}
