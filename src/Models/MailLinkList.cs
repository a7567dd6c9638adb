/*
 * A flat, mutable record that only holds data: every member is a public auto-property with a
 * getter and setter, and nothing is computed, validated or cross-checked. Message, scheduling and
 * contact fields sit side by side in one object, so any caller can fill just the group it needs
 * and leave the rest unset.
 */
using System.Collections.Generic;

namespace braroNix
{
	public class MailLinkList
	{
		/// <summary>
		/// Number is the only value-type scalar, so an unset record reads 0 here rather than null.
		/// </summary>
		public int Number { get; set; }

		public string szFrom { get; set; }

		public string To { get; set; }

		public string Cc { get; set; }

		public string Bcc { get; set; }

		public string szSubject { get; set; }

		/// <summary>
		/// Dates are kept as raw strings, so no parsing, ordering or range check happens, and the
		/// format is whatever the writer stored.
		/// </summary>
		public string szDate { get; set; }

		public string szATTSTAT { get; set; }

		public string body { get; set; }

		public string plainbody { get; set; }

		public string szTYPE { get; set; }

		/// <summary>
		/// This list starts as null, not empty, so a caller must assign a list before adding
		/// attachments or enumerating it.
		/// </summary>
		public List<AttachmentList> List_Attachment { get; set; }

		public string startdate { get; set; }

		public string enddate { get; set; }

		/// <summary>
		/// The time zone is held apart from startdate as its own string, and nothing here converts
		/// or combines the two.
		/// </summary>
		public string startdate_timezone { get; set; }

		public string enddate_timezone { get; set; }

		public string locations { get; set; }

		public string ShortName { get; set; }

		public string CompanyName { get; set; }

		public string JobTitle { get; set; }

		public string Department { get; set; }

		public string Location { get; set; }

		public string Comment { get; set; }

		public string Assistant { get; set; }

		public string Manager { get; set; }

		public string Spouse { get; set; }

		public string Children { get; set; }

		public string OfficePhoneNumber { get; set; }

		public string OfficeFAXPhoneNumber { get; set; }

		public string CellPhoneNumber { get; set; }

		public string PhoneNumber6 { get; set; }

		public string PhoneNumber { get; set; }

		public string HomeFAXPhoneNumber { get; set; }

		public string WebSite { get; set; }

		public string OfficeZIP { get; set; }

		public string OfficeCountry { get; set; }

		public string Zip { get; set; }

		public string country { get; set; }

		public string Birthday { get; set; }

		public string Form { get; set; }

		public string HomeAddress { get; set; }

		public string FullName { get; set; }

		public string AreaCodeFromLoc { get; set; }

		public string MiscPhone1 { get; set; }

		public string MiscPhone2 { get; set; }

		public string MiscPhone3 { get; set; }

		public string PersPager { get; set; }

		public string Anniversary { get; set; }

		public string AltFullNameSort { get; set; }

		public string MailDomain { get; set; }

		public string MailSystem { get; set; }

		public string NameDisplayPref { get; set; }

		public string Title { get; set; }

		public string Suffix { get; set; }

		public string Categories { get; set; }

		public string OfficeStreetAddress { get; set; }

		public string OfficeCity { get; set; }

		public string OfficeState { get; set; }

		public string StreetAddress { get; set; }

		public string City { get; set; }

		public string State { get; set; }

		public string FirstName { get; set; }

		public string MiddleInitial { get; set; }

		public string LastName { get; set; }

		public string MailAddress { get; set; }

		public string AltFullName { get; set; }

		public string AltFullNameLanguage { get; set; }

		public string InternetAddress { get; set; }

		public string BusinessAddress { get; set; }

		/// <summary>
		/// The constructor sets nothing, so every string property stays null until assigned by a
		/// setter or an object initializer.
		/// </summary>
		public MailLinkList()
		{
		}
	}
}
