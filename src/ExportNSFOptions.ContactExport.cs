/*
 * Exports the entries of one named Domino view as contacts, in one of four output modes picked by
 * comparing OutputMode with looked-up strings. The modes are: one delimited text line per entry
 * through logWriter; a MapiContact added to CurrentFolder; or one MapiContact file per entry,
 * saved with format value 2 or as VCard. For each entry the method reads about fifty items from
 * the Notes document into local strings. It then either joins them into a line or copies each
 * nonempty one onto a new contact. Small scope objects carry the view collection, current row and
 * full name to delegates that Control.Invoke runs on the UI thread for progress, status and log
 * updates.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using App.Integrity;

namespace braroNix
{
	public partial class ExportNSFOptions : Form
	{
		/// <summary>
		/// Takes the name of the view to read from database. Does nothing when database is null.
		/// The view is fetched by name, so an unknown name fails inside the outer try and ends in a
		/// message box rather than an exception to the caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ExportView(string viewName)
		{
			// Upper bound of the 1-based row loop. It is fixed once before the loop from the
			// collection count and the optional cap.
			int num;
			string dataFilePath;
			string line;
			Domino.NotesView notesView;
			string bodyText;
			Domino.NotesViewEntry nth;
			string nickname;
			string companyName;
			string jobTitle;
			string department;
			string homeAddress;
			string notes;
			string extra1;
			string extra2;
			string spouseName;
			string children;
			string businessPhone;
			string businessFax;
			string carPhone;
			string businessPhone2;
			string homePhone;
			string homeFax;
			string homePage;
			string workPostalCode;
			string workCountry;
			string homePostalCode;
			string homeCountry;
			string birthday;
			string emailDisplayName;
			string emailAddress;
			string extra3;
			string ttyPhone;
			string extra4;
			string extra5;
			string pager;
			string anniversary;
			string extra6;
			string extra7;
			string extra8;
			string extra9;
			string initials;
			string surname;
			string extra10;
			string workStreet;
			string workCity;
			string workState;
			string homeStreet;
			string homeCity;
			string homeState;
			string firstName;
			string middleInitial;
			string lastName;
			string homeAddressFull;
			string extra11;
			string extra12;
			string otherAddress;
			string workAddress;
			string extra13;
			string attachmentNames;
			Domino.NotesDocument notesDocument;
			MapiContact contact;
			object[] documentItems;
			object[] itemValues;
			string attachmentFolder;
			string attachmentFile;
			string msgFileName;
			MapiContact msgContact;
			object[] msgDocumentItems;
			object[] msgItemValues;
			string msgAttachmentFolder;
			string msgAttachmentFile;
			ArchiveStatusScope statusScope;
			string vcardFileName;
			MapiContact vcardContact;
			object[] vcardDocumentItems;
			object[] vcardItemValues;
			string vcardAttachmentFolder;
			string vcardAttachmentFile;
			ArchiveProgressScope archiveScope;
			FullNameScope fullNameScope;
			CollectionProgressScope progressScope;
			CollectionCountScope countScope;
			try
			{
				num = 0;
				line = "";
				// The data file sits directly under CurrentExportPath. Its name is the looked-up
				// string with its first character removed by Substring(1). Only the text-line mode
				// opens this path.
				dataFilePath = CurrentExportPath + Path.DirectorySeparatorChar + IntegrityChecker.LookupString(249222).Substring(1);
				// With no open database nothing is written: no file, no log entry and no progress
				// updates.
				if (database != null)
				{
					// One CollectionCountScope is created per call and shared by every per-entry
					// scope. Delegates run on the UI thread reach the view collection and this
					// form through it.
					countScope = new CollectionCountScope();
					countScope.Owner = this;
					notesView = database.GetView(viewName);
					countScope.notesViewCollection = notesView.AllEntries;
					// The progress bar maximum is only set, on the UI thread, when the collection
					// has more than 100 entries. Smaller collections keep whatever Maximum the bar
					// already had.
					if (countScope.notesViewCollection.Count > 100)
					{
						progressBar.Invoke(new MethodInvoker(countScope.SetMaximum));
					}
					// In the text-line mode the writer is opened once before the loop and a header
					// line is written first. Every entry then appends one line. StreamWriter(path)
					// replaces an existing file at that path.
					if (OutputMode == IntegrityChecker.LookupString(9834))
					{
						logWriter = new StreamWriter(dataFilePath);
						line = IntegrityChecker.LookupString(249250);
						line += Environment.NewLine;
						logWriter.Write(line);
					}
					// The entry cap applies only when SoftwareAs matches this looked-up value. For
					// example, 120 entries give num = 30, while 12 entries give num = 12. In every
					// other case all entries are processed.
					if (SoftwareAs == IntegrityChecker.LookupString(14124))
					{
						if (countScope.notesViewCollection.Count > 30)
						{
							num = 30;
						}
						else
						{
							num = countScope.notesViewCollection.Count;
						}
					}
					else
					{
						num = countScope.notesViewCollection.Count;
					}
					// CurrentLog is added to the list once, before any entry is exported. From a
					// worker thread this goes through AddLogEntryToList on the UI thread. On the
					// UI thread it is added directly, and only when CurrentLog is not null.
					if (progressBar.InvokeRequired)
					{
						progressBar.Invoke(new MethodInvoker(AddLogEntryToList));
					}
					else if (CurrentLog != null)
					{
						entryListView.AddObject(CurrentLog);
						entryListView.RefreshObject(CurrentLog);
						entryListView.EnsureVisible(entryListView.GetItemCount() - 1);
					}
					// The row counter lives on progressScope rather than in a local so that
					// RefreshProgress, run later on the UI thread, sees the current row. Rows run
					// from 1 through num, so an empty view skips the loop entirely.
					progressScope = new CollectionProgressScope();
					progressScope.CountScope = countScope;
					progressScope.rowCount = 1;
					while (progressScope.rowCount <= num)
					{
						// Reset before the per-entry try so that a failed entry never carries the
						// previous contact's body text.
						bodyText = "";
						try
						{
							// A fresh FullNameScope per entry means the status delegate invoked
							// for this entry reads this entry's name, not one left over from an
							// earlier row.
							fullNameScope = new FullNameScope();
							fullNameScope.ProgressScope = progressScope;
							fullNameScope.CountScope = countScope;
							nth = countScope.notesViewCollection.GetNthEntry(progressScope.rowCount);
							// Every field is cleared for each entry. A missing item, or a read
							// that fails partway, then leaves an empty string instead of the
							// previous contact's value. Empty strings mean "not present" in all
							// the mapping code below.
							nickname = "";
							companyName = "";
							jobTitle = "";
							department = "";
							homeAddress = "";
							notes = "";
							extra1 = "";
							extra2 = "";
							spouseName = "";
							children = "";
							businessPhone = "";
							businessFax = "";
							carPhone = "";
							businessPhone2 = "";
							homePhone = "";
							homeFax = "";
							homePage = "";
							workPostalCode = "";
							workCountry = "";
							homePostalCode = "";
							homeCountry = "";
							birthday = "";
							emailDisplayName = "";
							emailAddress = "";
							fullNameScope.FullName = "";
							extra3 = "";
							ttyPhone = "";
							extra4 = "";
							extra5 = "";
							pager = "";
							anniversary = "";
							extra6 = "";
							extra7 = "";
							extra8 = "";
							extra9 = "";
							initials = "";
							surname = "";
							extra10 = "";
							workStreet = "";
							workCity = "";
							workState = "";
							homeStreet = "";
							homeCity = "";
							homeState = "";
							firstName = "";
							middleInitial = "";
							lastName = "";
							homeAddressFull = "";
							extra11 = "";
							extra12 = "";
							otherAddress = "";
							workAddress = "";
							extra13 = "";
							attachmentNames = "";
							// The entry's document is used by every output mode below, including
							// the attachment loops.
							notesDocument = nth.Document;
							if (nth != null)
							{
								// Any exception while reading items is swallowed. Fields read
								// before the failure keep their values and the rest stay empty, so
								// the entry is still exported with partial data.
								try
								{
									// Each item is read with GetItemValue and passed through
									// GetFirstArrayItemText, so each field holds only what that
									// helper returns for the item's value array. When SoftwareAs
									// differs from the looked-up value, demoContenetText is placed
									// in front of the body.
									bodyText = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(5098)));
									if (SoftwareAs != IntegrityChecker.LookupString(3850))
									{
										bodyText = demoContenetText + bodyText;
									}
									nickname = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(228732)));
									companyName = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(228754)));
									jobTitle = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(228780)));
									department = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(6080)));
									homeAddress = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(6204)));
									notes = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(228800)));
									extra1 = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(228818)));
									extra2 = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(228840)));
									spouseName = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(228858)));
									children = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(228874)));
									businessPhone = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(228894)));
									businessFax = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(228932)));
									carPhone = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(228976)));
									businessPhone2 = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229010)));
									homePhone = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229040)));
									homeFax = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229066)));
									homePage = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229106)));
									workPostalCode = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229124)));
									workCountry = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229146)));
									homePostalCode = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229176)));
									homeCountry = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229186)));
									birthday = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229204)));
									emailDisplayName = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229224)));
									emailAddress = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229236)));
									// The full name is stored on fullNameScope rather than in a
									// local because the status delegates and the file-name code
									// both read it from there.
									fullNameScope.FullName = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229262)));
									extra3 = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229282)));
									ttyPhone = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229316)));
									extra4 = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229340)));
									extra5 = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229364)));
									pager = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229388)));
									anniversary = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229410)));
									extra6 = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229436)));
									extra7 = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229470)));
									extra8 = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229494)));
									extra9 = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229518)));
									initials = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(5250)));
									surname = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(5264)));
									extra10 = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(223386)));
									workStreet = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229552)));
									workCity = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229594)));
									workState = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229618)));
									homeStreet = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229644)));
									homeCity = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229674)));
									homeState = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229686)));
									firstName = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229700)));
									middleInitial = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229722)));
									lastName = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229752)));
									homeAddressFull = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229772)));
									extra11 = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229798)));
									extra12 = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229824)));
									otherAddress = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229866)));
									workAddress = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229900)));
									extra13 = GetFirstArrayItemText(notesDocument.GetItemValue(IntegrityChecker.LookupString(229934)));
									attachmentNames = "";
								}
								catch (Exception)
								{
								}
							}
							// Text-line mode: the line starts and ends with one looked-up string,
							// and a second looked-up string separates the fields. Column order is
							// fixed by the order of the concatenations below, so inserting or
							// moving a field shifts every later column in the output. Values are
							// written exactly as read.
							if (OutputMode == IntegrityChecker.LookupString(9834))
							{
								line = IntegrityChecker.LookupString(4618) + nickname + IntegrityChecker.LookupString(250688) + companyName + IntegrityChecker.LookupString(250688);
								line = line + jobTitle + IntegrityChecker.LookupString(250688) + department + IntegrityChecker.LookupString(250688) + homeAddress + IntegrityChecker.LookupString(250688);
								line = line + notes + IntegrityChecker.LookupString(250688) + extra1 + IntegrityChecker.LookupString(250688) + extra2 + IntegrityChecker.LookupString(250688) + spouseName + IntegrityChecker.LookupString(250688) + children + IntegrityChecker.LookupString(250688);
								line = line + businessPhone + IntegrityChecker.LookupString(250688) + businessFax + IntegrityChecker.LookupString(250688) + carPhone + IntegrityChecker.LookupString(250688) + businessPhone2 + IntegrityChecker.LookupString(250688);
								line = line + homePhone + IntegrityChecker.LookupString(250688) + homeFax + IntegrityChecker.LookupString(250688) + homePage + IntegrityChecker.LookupString(250688) + workPostalCode + IntegrityChecker.LookupString(250688);
								line = line + workCountry + IntegrityChecker.LookupString(250688) + homePostalCode + IntegrityChecker.LookupString(250688) + homeCountry + IntegrityChecker.LookupString(250688) + birthday + IntegrityChecker.LookupString(250688) + emailDisplayName + IntegrityChecker.LookupString(250688);
								line = line + emailAddress + IntegrityChecker.LookupString(250688) + fullNameScope.FullName + IntegrityChecker.LookupString(250688) + extra3 + IntegrityChecker.LookupString(250688) + ttyPhone + IntegrityChecker.LookupString(250688);
								line = line + extra4 + IntegrityChecker.LookupString(250688) + extra5 + IntegrityChecker.LookupString(250688) + pager + IntegrityChecker.LookupString(250688) + anniversary + IntegrityChecker.LookupString(250688);
								line = line + extra6 + IntegrityChecker.LookupString(250688) + extra7 + IntegrityChecker.LookupString(250688) + extra8 + IntegrityChecker.LookupString(250688);
								line = line + extra9 + IntegrityChecker.LookupString(250688) + initials + IntegrityChecker.LookupString(250688) + surname + IntegrityChecker.LookupString(250688) + extra10 + IntegrityChecker.LookupString(250688) + workStreet + IntegrityChecker.LookupString(250688) + workCity + IntegrityChecker.LookupString(250688);
								line = line + workState + IntegrityChecker.LookupString(250688) + homeStreet + IntegrityChecker.LookupString(250688) + homeCity + IntegrityChecker.LookupString(250688) + homeState + IntegrityChecker.LookupString(250688) + firstName + IntegrityChecker.LookupString(250688);
								line = line + middleInitial + IntegrityChecker.LookupString(250688) + lastName + IntegrityChecker.LookupString(250688) + homeAddressFull + IntegrityChecker.LookupString(250688) + extra11 + IntegrityChecker.LookupString(250688) + extra12 + IntegrityChecker.LookupString(250688) + otherAddress + IntegrityChecker.LookupString(250688);
								line = line + workAddress + IntegrityChecker.LookupString(250688) + extra13 + IntegrityChecker.LookupString(4618);
								line += Environment.NewLine;
								// The line is written before the status update. The status
								// delegate runs synchronously on the UI thread through Invoke, so
								// the loop waits for it.
								logWriter.Write(line);
								statusLabel.Invoke(new MethodInvoker(fullNameScope.UpdateFullNameStatus));
							}
							else if (OutputMode == IntegrityChecker.LookupString(376))
							{
								// Folder mode: a fresh contact per entry. Only nonempty fields are
								// assigned, so absent items leave the contact's own defaults in
								// place.
								contact = new MapiContact();
								if (nickname != "")
								{
									contact.NameInfo.Nickname = nickname;
								}
								if (companyName != "")
								{
									contact.ProfessionalInfo.CompanyName = companyName;
								}
								if (jobTitle != "")
								{
									contact.ProfessionalInfo.Title = jobTitle;
								}
								if (department != "")
								{
									contact.ProfessionalInfo.DepartmentName = department;
								}
								if (homeAddress != "")
								{
									contact.PhysicalAddresses.HomeAddress.Address = homeAddress;
								}
								if (notes != "")
								{
									// The body set here from notes is replaced further down by
									// bodyText whenever bodyText is nonempty.
									contact.Body = notes;
								}
								if (spouseName != "")
								{
									contact.PersonalInfo.SpouseName = spouseName;
								}
								if (children != "")
								{
									// Children are split on commas without trimming. For example
									// "Ann,Bob" gives two names, "Ann" and "Bob", while "Ann, Bob"
									// gives "Ann" and " Bob".
									contact.PersonalInfo.Children = children.Split(',');
								}
								if (businessPhone != "")
								{
									contact.Telephones.BusinessTelephoneNumber = businessPhone;
								}
								if (businessFax != "")
								{
									contact.ElectronicAddresses.BusinessFax.FaxNumber = businessFax;
								}
								if (carPhone != "")
								{
									contact.Telephones.CarTelephoneNumber = carPhone;
								}
								if (businessPhone2 != "")
								{
									contact.Telephones.Business2TelephoneNumber = businessPhone2;
								}
								if (homePhone != "")
								{
									contact.Telephones.HomeTelephoneNumber = homePhone;
								}
								if (homeFax != "")
								{
									contact.ElectronicAddresses.HomeFax.FaxNumber = homeFax;
								}
								if (homePage != "")
								{
									contact.PersonalInfo.PersonalHomePage = homePage;
								}
								if (workPostalCode != "")
								{
									contact.PhysicalAddresses.WorkAddress.PostalCode = workPostalCode;
								}
								if (workCountry != "")
								{
									contact.PhysicalAddresses.WorkAddress.Country = workCountry;
								}
								if (homePostalCode != "")
								{
									contact.PhysicalAddresses.HomeAddress.PostalCode = homePostalCode;
								}
								if (homeCountry != "")
								{
									contact.PhysicalAddresses.HomeAddress.Country = homeCountry;
								}
								if (birthday != "")
								{
									// DateTime.Parse uses the current culture. A value it cannot
									// parse throws, which skips the rest of this entry through the
									// per-entry catch, so the contact is never added.
									contact.Events.Birthday = DateTime.Parse(birthday);
								}
								if (emailDisplayName != "")
								{
									contact.ElectronicAddresses.Email1.DisplayName = emailDisplayName;
								}
								if (emailAddress != "")
								{
									contact.ElectronicAddresses.Email1.EmailAddress = emailAddress;
								}
								if (fullNameScope.FullName != "")
								{
									// Later assignments win where two fields target one property.
									// GivenName from the full name is overwritten by firstName,
									// Initials by middleInitial, Surname by lastName and the home
									// address by homeAddressFull, whenever those later fields are
									// nonempty.
									contact.NameInfo.GivenName = fullNameScope.FullName;
								}
								if (ttyPhone != "")
								{
									contact.Telephones.TtyTddPhoneNumber = ttyPhone;
								}
								if (pager != "")
								{
									contact.Telephones.PagerTelephoneNumber = pager;
								}
								if (anniversary != "")
								{
									// Same parsing rule as the birthday: an unparseable
									// anniversary drops the whole entry.
									contact.Events.WeddingAnniversary = DateTime.Parse(anniversary);
								}
								if (initials != "")
								{
									contact.NameInfo.Initials = initials;
								}
								if (surname != "")
								{
									contact.NameInfo.Surname = surname;
								}
								if (workStreet != "")
								{
									contact.PhysicalAddresses.WorkAddress.Street = workStreet;
								}
								if (workCity != "")
								{
									contact.PhysicalAddresses.WorkAddress.City = workCity;
								}
								if (workState != "")
								{
									contact.PhysicalAddresses.WorkAddress.StateOrProvince = workState;
								}
								if (homeStreet != "")
								{
									contact.PhysicalAddresses.HomeAddress.Street = homeStreet;
								}
								if (homeCity != "")
								{
									contact.PhysicalAddresses.HomeAddress.City = homeCity;
								}
								if (homeState != "")
								{
									contact.PhysicalAddresses.HomeAddress.StateOrProvince = homeState;
								}
								if (firstName != "")
								{
									contact.NameInfo.GivenName = firstName;
								}
								if (middleInitial != "")
								{
									contact.NameInfo.Initials = middleInitial;
								}
								if (lastName != "")
								{
									contact.NameInfo.Surname = lastName;
								}
								if (homeAddressFull != "")
								{
									contact.PhysicalAddresses.HomeAddress.Address = homeAddressFull;
								}
								if (otherAddress != "")
								{
									contact.PhysicalAddresses.OtherAddress.Address = otherAddress;
								}
								if (workAddress != "")
								{
									contact.PhysicalAddresses.WorkAddress.Address = workAddress;
								}
								if (bodyText != "")
								{
									contact.Body = bodyText;
								}
								// For each document item whose name equals the looked-up string,
								// the first value is taken as an attachment name. The attachment
								// is extracted to a folder named tempPath plus the row number. For
								// row 5 that folder is tempPath followed directly by "5", with no
								// separator added.
								if (notesDocument.HasEmbedded)
								{
									documentItems = (object[])notesDocument.Items;
									foreach (Domino.NotesItem notesItem in documentItems)
									{
										if (notesItem.Name.Equals(IntegrityChecker.LookupString(228692)))
										{
											itemValues = (object[])notesItem.Values;
											attachmentNames = attachmentNames + itemValues[0].ToString() + IntegrityChecker.LookupString(2472);
											attachmentFolder = tempPath + progressScope.rowCount.ToString();
											Directory.CreateDirectory(attachmentFolder);
											// Path.GetFileName drops any directory part of the
											// stored name, so the file always lands inside this
											// row's folder.
											attachmentFile = attachmentFolder + Path.DirectorySeparatorChar + Path.GetFileName(itemValues[0].ToString());
											// A failure to find or extract the attachment is not
											// caught here. It ends the entry in the per-entry
											// catch, and the contact is not added to the folder.
											notesDocument.GetAttachment(itemValues[0].ToString()).ExtractFile(attachmentFile);
											try
											{
												// A failure while reading or attaching the extracted
												// file is ignored, and the contact is kept without
												// that attachment.
												contact.Attachments.Add(attachmentFile, File.ReadAllBytes(attachmentFile));
											}
											catch
											{
											}
										}
									}
								}
								// The contact reaches the output only here, after all fields and
								// attachments are set. Any exception earlier in this branch means
								// nothing is added for this entry.
								CurrentFolder.AddMapiMessageItem(contact);
								statusLabel.Invoke(new MethodInvoker(fullNameScope.UpdateFullNameStatusAlt));
							}
							else if (OutputMode == IntegrityChecker.LookupString(1680))
							{
								// A per-entry ArchiveStatusScope bundles the full name, row and
								// count scopes with the output path, so UpdatePathStatus can
								// report this entry's file on the UI thread.
								statusScope = new ArchiveStatusScope();
								statusScope.FullNameScope = fullNameScope;
								statusScope.ProgressScope = progressScope;
								statusScope.CountScope = countScope;
								// The file name uses the full name, falls back to firstName, and
								// is then passed through RemoveSpecialCharacters. With an empty
								// full name, firstName "Ann" and row 7, the path is
								// CurrentExportPath, separator, "Ann", a looked-up joiner, "7" and
								// a looked-up extension. The row number keeps files for contacts
								// with the same name apart.
								msgFileName = fullNameScope.FullName;
								if (msgFileName == "")
								{
									msgFileName = firstName;
								}
								msgFileName = ExportMSGOptions.RemoveSpecialCharacters(msgFileName);
								statusScope.msgpath = CurrentExportPath + Path.DirectorySeparatorChar + msgFileName + IntegrityChecker.LookupString(1174) + progressScope.rowCount.ToString() + IntegrityChecker.LookupString(8344);
								// When the path exceeds 250 characters, only the name part is cut
								// to at most 50 characters. For example, a 300-character name
								// becomes its first 50. CurrentExportPath itself is not shortened,
								// so a long export folder can still give a path over 250.
								if (statusScope.msgpath.Length > 250)
								{
									statusScope.msgpath = CurrentExportPath + Path.DirectorySeparatorChar + msgFileName.Substring(0, Math.Min(50, msgFileName.Length)) + IntegrityChecker.LookupString(1174) + progressScope.rowCount.ToString() + IntegrityChecker.LookupString(8344);
								}
								// Builds the contact with exactly the same field mapping as the
								// folder mode. A change to which item fills which property has to
								// be repeated in all three contact-building blocks.
								msgContact = new MapiContact();
								if (nickname != "")
								{
									msgContact.NameInfo.Nickname = nickname;
								}
								if (companyName != "")
								{
									msgContact.ProfessionalInfo.CompanyName = companyName;
								}
								if (jobTitle != "")
								{
									msgContact.ProfessionalInfo.Title = jobTitle;
								}
								if (department != "")
								{
									msgContact.ProfessionalInfo.DepartmentName = department;
								}
								if (homeAddress != "")
								{
									msgContact.PhysicalAddresses.HomeAddress.Address = homeAddress;
								}
								if (notes != "")
								{
									msgContact.Body = notes;
								}
								if (spouseName != "")
								{
									msgContact.PersonalInfo.SpouseName = spouseName;
								}
								if (children != "")
								{
									msgContact.PersonalInfo.Children = children.Split(',');
								}
								if (businessPhone != "")
								{
									msgContact.Telephones.BusinessTelephoneNumber = businessPhone;
								}
								if (businessFax != "")
								{
									msgContact.ElectronicAddresses.BusinessFax.FaxNumber = businessFax;
								}
								if (carPhone != "")
								{
									msgContact.Telephones.CarTelephoneNumber = carPhone;
								}
								if (businessPhone2 != "")
								{
									msgContact.Telephones.Business2TelephoneNumber = businessPhone2;
								}
								if (homePhone != "")
								{
									msgContact.Telephones.HomeTelephoneNumber = homePhone;
								}
								if (homeFax != "")
								{
									msgContact.ElectronicAddresses.HomeFax.FaxNumber = homeFax;
								}
								if (homePage != "")
								{
									msgContact.PersonalInfo.PersonalHomePage = homePage;
								}
								if (workPostalCode != "")
								{
									msgContact.PhysicalAddresses.WorkAddress.PostalCode = workPostalCode;
								}
								if (workCountry != "")
								{
									msgContact.PhysicalAddresses.WorkAddress.Country = workCountry;
								}
								if (homePostalCode != "")
								{
									msgContact.PhysicalAddresses.HomeAddress.PostalCode = homePostalCode;
								}
								if (homeCountry != "")
								{
									msgContact.PhysicalAddresses.HomeAddress.Country = homeCountry;
								}
								if (birthday != "")
								{
									msgContact.Events.Birthday = DateTime.Parse(birthday);
								}
								if (emailDisplayName != "")
								{
									msgContact.ElectronicAddresses.Email1.DisplayName = emailDisplayName;
								}
								if (emailAddress != "")
								{
									msgContact.ElectronicAddresses.Email1.EmailAddress = emailAddress;
								}
								if (fullNameScope.FullName != "")
								{
									msgContact.NameInfo.GivenName = fullNameScope.FullName;
								}
								if (ttyPhone != "")
								{
									msgContact.Telephones.TtyTddPhoneNumber = ttyPhone;
								}
								if (pager != "")
								{
									msgContact.Telephones.PagerTelephoneNumber = pager;
								}
								if (anniversary != "")
								{
									msgContact.Events.WeddingAnniversary = DateTime.Parse(anniversary);
								}
								if (initials != "")
								{
									msgContact.NameInfo.Initials = initials;
								}
								if (surname != "")
								{
									msgContact.NameInfo.Surname = surname;
								}
								if (workStreet != "")
								{
									msgContact.PhysicalAddresses.WorkAddress.Street = workStreet;
								}
								if (workCity != "")
								{
									msgContact.PhysicalAddresses.WorkAddress.City = workCity;
								}
								if (workState != "")
								{
									msgContact.PhysicalAddresses.WorkAddress.StateOrProvince = workState;
								}
								if (homeStreet != "")
								{
									msgContact.PhysicalAddresses.HomeAddress.Street = homeStreet;
								}
								if (homeCity != "")
								{
									msgContact.PhysicalAddresses.HomeAddress.City = homeCity;
								}
								if (homeState != "")
								{
									msgContact.PhysicalAddresses.HomeAddress.StateOrProvince = homeState;
								}
								if (firstName != "")
								{
									msgContact.NameInfo.GivenName = firstName;
								}
								if (middleInitial != "")
								{
									msgContact.NameInfo.Initials = middleInitial;
								}
								if (lastName != "")
								{
									msgContact.NameInfo.Surname = lastName;
								}
								if (homeAddressFull != "")
								{
									msgContact.PhysicalAddresses.HomeAddress.Address = homeAddressFull;
								}
								if (otherAddress != "")
								{
									msgContact.PhysicalAddresses.OtherAddress.Address = otherAddress;
								}
								if (workAddress != "")
								{
									msgContact.PhysicalAddresses.WorkAddress.Address = workAddress;
								}
								if (bodyText != "")
								{
									msgContact.Body = bodyText;
								}
								// Attachments follow the same extract-then-attach steps as the
								// folder mode. Files are again extracted into the row-numbered
								// folder under tempPath.
								if (notesDocument.HasEmbedded)
								{
									msgDocumentItems = (object[])notesDocument.Items;
									foreach (Domino.NotesItem notesItem2 in msgDocumentItems)
									{
										if (notesItem2.Name.Equals(IntegrityChecker.LookupString(228692)))
										{
											msgItemValues = (object[])notesItem2.Values;
											attachmentNames = attachmentNames + msgItemValues[0].ToString() + IntegrityChecker.LookupString(2472);
											msgAttachmentFolder = tempPath + progressScope.rowCount.ToString();
											Directory.CreateDirectory(msgAttachmentFolder);
											msgAttachmentFile = msgAttachmentFolder + Path.DirectorySeparatorChar + Path.GetFileName(msgItemValues[0].ToString());
											notesDocument.GetAttachment(msgItemValues[0].ToString()).ExtractFile(msgAttachmentFile);
											try
											{
												msgContact.Attachments.Add(msgAttachmentFile, File.ReadAllBytes(msgAttachmentFile));
											}
											catch
											{
											}
										}
									}
								}
								// Writing the file happens only after every field and attachment
								// is set. A parse or extraction failure earlier in this branch
								// means no file is written for this entry.
								msgContact.Save(statusScope.msgpath, (ContactSaveFormat)2);
								statusLabel.Invoke(new MethodInvoker(statusScope.UpdatePathStatus));
							}
							else if (OutputMode == IntegrityChecker.LookupString(4948))
							{
								// VCard mode mirrors the previous file mode step for step. It
								// differs only in the looked-up extension and the save format.
								archiveScope = new ArchiveProgressScope();
								archiveScope.FullNameScope = fullNameScope;
								archiveScope.ProgressScope = progressScope;
								archiveScope.CountScope = countScope;
								vcardFileName = fullNameScope.FullName;
								// Same fallback from full name to firstName as the other file
								// mode. With both empty, the file name is just the joiner, row
								// number and extension.
								if (vcardFileName == "")
								{
									vcardFileName = firstName;
								}
								vcardFileName = ExportMSGOptions.RemoveSpecialCharacters(vcardFileName);
								archiveScope.msgpath = CurrentExportPath + Path.DirectorySeparatorChar + vcardFileName + IntegrityChecker.LookupString(1174) + progressScope.rowCount.ToString() + IntegrityChecker.LookupString(250698);
								// Same 250-character check and 50-character cut of the name part
								// as the other file mode.
								if (archiveScope.msgpath.Length > 250)
								{
									archiveScope.msgpath = CurrentExportPath + Path.DirectorySeparatorChar + vcardFileName.Substring(0, Math.Min(50, vcardFileName.Length)) + IntegrityChecker.LookupString(1174) + progressScope.rowCount.ToString() + IntegrityChecker.LookupString(250698);
								}
								// Same field mapping and same later-wins order for given name,
								// initials, surname and home address as the other two contact
								// blocks.
								vcardContact = new MapiContact();
								if (nickname != "")
								{
									vcardContact.NameInfo.Nickname = nickname;
								}
								if (companyName != "")
								{
									vcardContact.ProfessionalInfo.CompanyName = companyName;
								}
								if (jobTitle != "")
								{
									vcardContact.ProfessionalInfo.Title = jobTitle;
								}
								if (department != "")
								{
									vcardContact.ProfessionalInfo.DepartmentName = department;
								}
								if (homeAddress != "")
								{
									vcardContact.PhysicalAddresses.HomeAddress.Address = homeAddress;
								}
								if (notes != "")
								{
									vcardContact.Body = notes;
								}
								if (spouseName != "")
								{
									vcardContact.PersonalInfo.SpouseName = spouseName;
								}
								if (children != "")
								{
									vcardContact.PersonalInfo.Children = children.Split(',');
								}
								if (businessPhone != "")
								{
									vcardContact.Telephones.BusinessTelephoneNumber = businessPhone;
								}
								if (businessFax != "")
								{
									vcardContact.ElectronicAddresses.BusinessFax.FaxNumber = businessFax;
								}
								if (carPhone != "")
								{
									vcardContact.Telephones.CarTelephoneNumber = carPhone;
								}
								if (businessPhone2 != "")
								{
									vcardContact.Telephones.Business2TelephoneNumber = businessPhone2;
								}
								if (homePhone != "")
								{
									vcardContact.Telephones.HomeTelephoneNumber = homePhone;
								}
								if (homeFax != "")
								{
									vcardContact.ElectronicAddresses.HomeFax.FaxNumber = homeFax;
								}
								if (homePage != "")
								{
									vcardContact.PersonalInfo.PersonalHomePage = homePage;
								}
								if (workPostalCode != "")
								{
									vcardContact.PhysicalAddresses.WorkAddress.PostalCode = workPostalCode;
								}
								if (workCountry != "")
								{
									vcardContact.PhysicalAddresses.WorkAddress.Country = workCountry;
								}
								if (homePostalCode != "")
								{
									vcardContact.PhysicalAddresses.HomeAddress.PostalCode = homePostalCode;
								}
								if (homeCountry != "")
								{
									vcardContact.PhysicalAddresses.HomeAddress.Country = homeCountry;
								}
								if (birthday != "")
								{
									vcardContact.Events.Birthday = DateTime.Parse(birthday);
								}
								if (emailDisplayName != "")
								{
									vcardContact.ElectronicAddresses.Email1.DisplayName = emailDisplayName;
								}
								if (emailAddress != "")
								{
									vcardContact.ElectronicAddresses.Email1.EmailAddress = emailAddress;
								}
								if (fullNameScope.FullName != "")
								{
									vcardContact.NameInfo.GivenName = fullNameScope.FullName;
								}
								if (ttyPhone != "")
								{
									vcardContact.Telephones.TtyTddPhoneNumber = ttyPhone;
								}
								if (pager != "")
								{
									vcardContact.Telephones.PagerTelephoneNumber = pager;
								}
								if (anniversary != "")
								{
									vcardContact.Events.WeddingAnniversary = DateTime.Parse(anniversary);
								}
								if (initials != "")
								{
									vcardContact.NameInfo.Initials = initials;
								}
								if (surname != "")
								{
									vcardContact.NameInfo.Surname = surname;
								}
								if (workStreet != "")
								{
									vcardContact.PhysicalAddresses.WorkAddress.Street = workStreet;
								}
								if (workCity != "")
								{
									vcardContact.PhysicalAddresses.WorkAddress.City = workCity;
								}
								if (workState != "")
								{
									vcardContact.PhysicalAddresses.WorkAddress.StateOrProvince = workState;
								}
								if (homeStreet != "")
								{
									vcardContact.PhysicalAddresses.HomeAddress.Street = homeStreet;
								}
								if (homeCity != "")
								{
									vcardContact.PhysicalAddresses.HomeAddress.City = homeCity;
								}
								if (homeState != "")
								{
									vcardContact.PhysicalAddresses.HomeAddress.StateOrProvince = homeState;
								}
								if (firstName != "")
								{
									vcardContact.NameInfo.GivenName = firstName;
								}
								if (middleInitial != "")
								{
									vcardContact.NameInfo.Initials = middleInitial;
								}
								if (lastName != "")
								{
									vcardContact.NameInfo.Surname = lastName;
								}
								if (homeAddressFull != "")
								{
									vcardContact.PhysicalAddresses.HomeAddress.Address = homeAddressFull;
								}
								if (otherAddress != "")
								{
									vcardContact.PhysicalAddresses.OtherAddress.Address = otherAddress;
								}
								if (workAddress != "")
								{
									vcardContact.PhysicalAddresses.WorkAddress.Address = workAddress;
								}
								if (bodyText != "")
								{
									vcardContact.Body = bodyText;
								}
								// Same attachment handling as the other modes. An extraction
								// failure skips saving this entry's file.
								if (notesDocument.HasEmbedded)
								{
									vcardDocumentItems = (object[])notesDocument.Items;
									foreach (Domino.NotesItem notesItem3 in vcardDocumentItems)
									{
										if (notesItem3.Name.Equals(IntegrityChecker.LookupString(228692)))
										{
											vcardItemValues = (object[])notesItem3.Values;
											attachmentNames = attachmentNames + vcardItemValues[0].ToString() + IntegrityChecker.LookupString(2472);
											vcardAttachmentFolder = tempPath + progressScope.rowCount.ToString();
											Directory.CreateDirectory(vcardAttachmentFolder);
											vcardAttachmentFile = vcardAttachmentFolder + Path.DirectorySeparatorChar + Path.GetFileName(vcardItemValues[0].ToString());
											notesDocument.GetAttachment(vcardItemValues[0].ToString()).ExtractFile(vcardAttachmentFile);
											try
											{
												vcardContact.Attachments.Add(vcardAttachmentFile, File.ReadAllBytes(vcardAttachmentFile));
											}
											catch
											{
											}
										}
									}
								}
								// The path comes from archiveScope so that UpdatePathStatus,
								// invoked next, reports the file that was just written.
								vcardContact.Save(archiveScope.msgpath, ContactSaveFormat.VCard);
								statusLabel.Invoke(new MethodInvoker(archiveScope.UpdatePathStatus));
							}
							// From a worker thread the bar is updated through RefreshProgress on
							// the UI thread. Otherwise Value is set directly to the row number and
							// the log row is refreshed. ProgressBar.Value throws when the row
							// exceeds Maximum, and that exception lands in the per-entry catch.
							if (progressBar.InvokeRequired)
							{
								progressBar.Invoke(new MethodInvoker(progressScope.RefreshProgress));
							}
							else
							{
								progressBar.Value = progressScope.rowCount;
								if (CurrentLog != null)
								{
									entryListView.RefreshObject(CurrentLog);
								}
							}
						}
						catch (Exception ex)
						{
							// A failure anywhere in one entry is shown in a message box and the
							// loop continues. This works because the row counter is advanced after
							// this catch, not inside the try.
							MessageBox.Show(ex.Message.ToString());
						}
						progressScope.rowCount++;
					}
					// The writer opened before the loop is closed only after all rows have been
					// processed, in the same text-line mode that opened it.
					if (OutputMode == IntegrityChecker.LookupString(9834))
					{
						logWriter.Close();
					}
				}
			}
			catch (Exception ex2)
			{
				// Failures outside the per-entry handling end the export with a message box. These
				// include fetching the view, counting entries and opening the data file.
				MessageBox.Show(ex2.Message.ToString());
			}
		}
	}
}
