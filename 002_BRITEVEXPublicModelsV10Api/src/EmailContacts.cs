/*
 * Models email contacts. Each Contact has separate To and Cc flags for the test and live lists,
 * plus two ingestion-email opt-ins. The read response and update request each wrap a list of
 * contacts, and the update response reports a single Success flag.
 */
using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class Contact
    {
        public string Email { get; set; }
        public string Name { get; set; }
        public bool ToTest { get; set; }
        public bool CcTest { get; set; }
        public bool ToLive { get; set; }
        public bool CcLive { get; set; }
        public bool ReceiveIngestionEmail { get; set; }
        public bool ReceiveAdvisorHoldingsIngestionEmail { get; set; }
    }

    public class ContactsReadResponse
    {
        public List<Contact> ContactList { get; set; }
    }

    public class ContactsUpdateRequest
    {
        public List<Contact> Contacts { get; set; }
    }

    public class ContactsUpdateResponse
    {
        /// <summary>
        /// Success starts false, so a response counts as failed unless code sets it to true.
        /// </summary>
        public bool Success { get; set; } = false;
    }
}
