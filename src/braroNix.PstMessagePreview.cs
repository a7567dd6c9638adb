/*
 * Shows one selected message from a loaded mail store in the form's preview controls. ShowMessage
 * uses the header's number as an index into the selected folder's message list, or into the
 * form-wide list when the folder has none. It then fills the sender, subject, date, To and CC
 * boxes, saves attachments to the system temp folder for the attachment list, and writes the body
 * to a temp file. Contacts, appointments and tasks also get a labelled field summary in
 * contact.txt plus a wrapper page, while other messages show the body file directly. Every failure
 * is swallowed, so a bad message leaves the pane partly or wholly unchanged.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace braroNix
{
	public partial class braroNix : System.Windows.Forms.Form
	{
		/// <summary>
		/// Shows the message named by header in the preview pane and does nothing for a null
		/// header. No exception escapes. The outer catch ends the call at the first failing step,
		/// so controls filled before that step keep their new values and later ones keep the
		/// previous message's content.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowMessage(ExMailHeaderClass header)
		{
			// Holds the header number as text so it can be parsed below; it stays empty when
			// header is null.
			string i = "";
			if(header!=null)
			{
				i = header.szNo.ToString();
				try{
					// Parse throws on text that is not a whole number, and the outer catch then
					// ends the call with no visible change. A number "3", for example, picks the
					// fourth entry of whichever list is chosen below.
					int iNo = System.Int32.Parse(i);
					Aspose.Email.Mapi.MapiMessage mapiMessage = null;
					// The selected folder's own list wins whenever it exists, and only a folder
					// without one falls back to mapiMessageList. The header number must therefore
					// index the same list the header came from. An index out of range throws and
					// is swallowed by the outer catch.
					if(selectedFolder.MessageList==null)
					{
						mapiMessage = mapiMessageList[iNo];
					}
					else
					{
						mapiMessage = selectedFolder.MessageList[iNo];
					}

					// A null entry skips all display work and leaves the pane as it was.
					if(mapiMessage!=null)
					{
						// Each recipient string is a run of Name<address>; entries. Two To
						// recipients, for example, give Name1<addr1>;Name2<addr2>; with a trailing
						// semicolon, and an empty string means no recipient of that type.
						string szTo = "";
						string szCC = "";
						string szBCC = "";
						// The recipient loop has its own catch, so a failure while reading
						// recipients keeps whatever was collected so far and still lets the fields
						// below be filled.
						try{
							foreach(Aspose.Email.Mapi.MapiRecipient recipient in mapiMessage.Recipients)
							{
								// A recipient has a single RecipientType, so each one is appended
								// to at most one of the strings even though these are separate
								// ifs.
								if(recipient.RecipientType == Aspose.Email.Mapi.MapiRecipientType.MAPI_TO)
								{
									szTo = szTo + recipient.DisplayName + "<" + recipient.EmailAddress + ">;";
								}
								if(recipient.RecipientType == Aspose.Email.Mapi.MapiRecipientType.MAPI_CC)
								{
									szCC = szCC + recipient.DisplayName + "<" + recipient.EmailAddress + ">;";
								}
								if(recipient.RecipientType == Aspose.Email.Mapi.MapiRecipientType.MAPI_BCC)
								{
									szBCC = szBCC + recipient.DisplayName + "<" + recipient.EmailAddress + ">;";
								}
							}
						}catch(Exception)
						{
						}

						// Sender, subject and date come from the header rather than from the MAPI
						// message; the subject goes into PasswordTextBox.
						FromTextBox.Text = header.szFrom;
						PasswordTextBox.Text = header.szSubject;
						DateTextBox.Text = header.szDate;
						TargetTextBox.Text = szTo;
						CcTextBox.Text = szCC;
						// The list is cleared before the loop so a previous message's attachments
						// disappear even when this message has none.
						AttachmentList.Items.Clear();
						if(mapiMessage.Attachments.Count>0)
						{
							foreach(Aspose.Email.Mapi.MapiAttachment attachment in mapiMessage.Attachments)
							{
								// Each attachment has its own try, so one that fails to write or
								// to get an icon is left out of the list and the loop moves on to
								// the next.
								try{
									// Path.GetFileName keeps only the last part of the stored
									// name, so the file lands directly in the temp folder, and
									// attachments with the same name overwrite each other there.
									string szAttachTempPath = Path.GetTempPath() + Path.GetFileName(attachment.FileName);
									WriteBytesToFile(szAttachTempPath,attachment.BinaryData);
									// The icon lookup is given the file just written, so the write
									// must come first; the list shows the stored name, not the
									// temp path.
									AttachmentList.Items.Add(attachment.FileName,IconManager.AddFileIcon(szAttachTempPath));
								}catch(Exception)
								{
								}
							}
						}
 
						// The body goes into the system temp folder under a fixed name, replacing
						// the previous preview's body. Its extension follows the body type, so the
						// browser renders HTML and shows plain text as text.
						string szBodyTempPath = Path.GetTempPath();
						// None of these three writes has its own catch. A failure here ends the
						// call after the header boxes and attachment list have already been
						// updated, and the browser keeps its old page.
						if(mapiMessage.BodyType==Aspose.Email.Mapi.BodyContentType.Html)
						{
							szBodyTempPath = szBodyTempPath + "mapibody.htm"; 
							// HTML bodies are written unchanged.
							System.IO.File.WriteAllText(szBodyTempPath,mapiMessage.BodyHtml);
						}
						else if(mapiMessage.BodyType==Aspose.Email.Mapi.BodyContentType.PlainText)
						{
							// Plain-text bodies are written as they are into a .txt file.
							szBodyTempPath = szBodyTempPath + "mapibody.txt"; 
							System.IO.File.WriteAllText(szBodyTempPath,mapiMessage.Body);
						}
						else
						{
							// Any other body type is passed through ConvertRtfToHtml, so it shares
							// the .htm name with the HTML case.
							szBodyTempPath = szBodyTempPath + "mapibody.htm"; 
							System.IO.File.WriteAllText(szBodyTempPath,ConvertRtfToHtml(mapiMessage.BodyRtf));
						}

						// The message class is lowercased and matched by substring, so IPM.Contact
						// and any class containing it take this branch. The checks run contact,
						// appointment, task in that order, and the first match wins.
						if(mapiMessage.MessageClass.ToLower().Contains("ipm.contact"))
						{
							string strInfo = "";
							Aspose.Email.Mapi.MapiContact mapiContact = new Aspose.Email.Mapi.MapiContact();
							// ToMapiMessageItem returns the typed item, and the newly constructed
							// MapiContact above is simply replaced. If the item is not a contact,
							// the cast throws and the outer catch ends the call.
							mapiContact = (Aspose.Email.Mapi.MapiContact)mapiMessage.ToMapiMessageItem();
							string DISPLAY_NAME = mapiContact.NameInfo.DisplayName;
							// Each field below adds a line of the form <label>value plus CRLF, and
							// only when the value is non-empty. A contact with just a display name
							// and a mobile number therefore yields exactly two lines, in the fixed
							// order of this code.
							if( !string.IsNullOrEmpty(DISPLAY_NAME) )
							{
								strInfo = strInfo + "<全名>" + DISPLAY_NAME + "\r\n";
							}
							string COMPANY_NAME = mapiContact.ProfessionalInfo.CompanyName;
							if( !string.IsNullOrEmpty(COMPANY_NAME) )
							{
								strInfo = strInfo + "<公司>" + COMPANY_NAME + "\r\n";
							}
							string DEPARTMENT_NAME = mapiContact.ProfessionalInfo.DepartmentName;
							if( !string.IsNullOrEmpty(DEPARTMENT_NAME) )
							{
								strInfo = strInfo + "<部门>" + DEPARTMENT_NAME + "\r\n";
							}
							string MANAGER_NAME = mapiContact.ProfessionalInfo.ManagerName;
							if( !string.IsNullOrEmpty(MANAGER_NAME) )
							{
								strInfo = strInfo + "<经理>" + MANAGER_NAME + "\r\n";
							}
							string OFFICE_LOCATION = mapiContact.ProfessionalInfo.OfficeLocation;
							if( !string.IsNullOrEmpty(OFFICE_LOCATION) )
							{
								strInfo = strInfo + "<办公室>" + OFFICE_LOCATION + "\r\n";
							}
							string PROFESSION = mapiContact.ProfessionalInfo.Profession;
							if( !string.IsNullOrEmpty(PROFESSION) )
							{
								strInfo = strInfo + "<职业>" + PROFESSION + "\r\n";
							}
							string TITLE = mapiContact.ProfessionalInfo.Title;
							if( !string.IsNullOrEmpty(TITLE) )
							{
								strInfo = strInfo + "<职务>" + TITLE + "\r\n";
							}
							string ASSISTANT_NAME = mapiContact.ProfessionalInfo.Assistant;
							if( !string.IsNullOrEmpty(ASSISTANT_NAME) )
							{
								strInfo = strInfo + "<助理>" + ASSISTANT_NAME + "\r\n";
							}
							string HOME_WEB_PAGE = mapiContact.PersonalInfo.PersonalHomePage;
							if( !string.IsNullOrEmpty(HOME_WEB_PAGE) )
							{
								strInfo = strInfo + "<个人主页>" + HOME_WEB_PAGE + "\r\n";
							}
							string OFFICE_WEB_PAGE = mapiContact.PersonalInfo.BusinessHomePage;
							if( !string.IsNullOrEmpty(OFFICE_WEB_PAGE) )
							{
								strInfo = strInfo + "<单位主页>" + OFFICE_WEB_PAGE + "\r\n";
							}
							string SPOUSE_NAME = mapiContact.PersonalInfo.SpouseName;
							if( !string.IsNullOrEmpty(SPOUSE_NAME) )
							{
								strInfo = strInfo + "<配偶>" + SPOUSE_NAME + "\r\n";
							}
							// Home, work and other addresses each add up to eight lines, read from
							// the same eight properties: Address, City, Country, CountryCode,
							// PostalCode, PostOfficeBox, StateOrProvince and Street.
							string HOME_ADDRESS = mapiContact.PhysicalAddresses.HomeAddress.Address;
							if( !string.IsNullOrEmpty(HOME_ADDRESS) )
							{
								strInfo = strInfo + "<家庭地址>" + HOME_ADDRESS + "\r\n";
							}
							string HOME_CITY = mapiContact.PhysicalAddresses.HomeAddress.City;
							if( !string.IsNullOrEmpty(HOME_CITY) )
							{
								strInfo = strInfo + "<家庭所在城市>" + HOME_CITY + "\r\n";
							}
							string HOME_COUNTRY = mapiContact.PhysicalAddresses.HomeAddress.Country;
							if( !string.IsNullOrEmpty(HOME_COUNTRY) )
							{
								strInfo = strInfo + "<家庭所在国家>" + HOME_COUNTRY + "\r\n";
							}
							string HOME_COUNTRY_CODE = mapiContact.PhysicalAddresses.HomeAddress.CountryCode;
							if( !string.IsNullOrEmpty(HOME_COUNTRY_CODE) )
							{
								strInfo = strInfo + "<家庭所在国家代码>" + HOME_COUNTRY_CODE + "\r\n";
							}
							string HOME_POSTAL_CODE = mapiContact.PhysicalAddresses.HomeAddress.PostalCode;
							if( !string.IsNullOrEmpty(HOME_POSTAL_CODE) )
							{
								strInfo = strInfo + "<家庭邮编>" + HOME_POSTAL_CODE + "\r\n";
							}
							string HOME_POST_OFFICE_BOX = mapiContact.PhysicalAddresses.HomeAddress.PostOfficeBox;
							if( !string.IsNullOrEmpty(HOME_POST_OFFICE_BOX) )
							{
								strInfo = strInfo + "<传呼>" + HOME_POST_OFFICE_BOX + "\r\n";
							}
							string HOME_STATE_PROVINCE = mapiContact.PhysicalAddresses.HomeAddress.StateOrProvince;
							if( !string.IsNullOrEmpty(HOME_STATE_PROVINCE) )
							{
								strInfo = strInfo + "<省份>" + HOME_STATE_PROVINCE + "\r\n";
							}
							string HOME_STREET = mapiContact.PhysicalAddresses.HomeAddress.Street;
							if( !string.IsNullOrEmpty(HOME_STREET) )
							{
								strInfo = strInfo + "<街道>" + HOME_STREET + "\r\n";
							}
							string WORK_ADDRESS = mapiContact.PhysicalAddresses.WorkAddress.Address;
							if( !string.IsNullOrEmpty(WORK_ADDRESS) )
							{
								strInfo = strInfo + "<工作地址>" + WORK_ADDRESS + "\r\n";
							}
							string WORK_CITY = mapiContact.PhysicalAddresses.WorkAddress.City;
							if( !string.IsNullOrEmpty(WORK_CITY) )
							{
								strInfo = strInfo + "<工作所在城市>" + WORK_CITY + "\r\n";
							}
							string WORK_COUNTRY = mapiContact.PhysicalAddresses.WorkAddress.Country;
							if( !string.IsNullOrEmpty(WORK_COUNTRY) )
							{
								strInfo = strInfo + "<工作所在国家>" + WORK_COUNTRY + "\r\n";
							}
							string WORK_COUNTRY_CODE = mapiContact.PhysicalAddresses.WorkAddress.CountryCode;
							if( !string.IsNullOrEmpty(WORK_COUNTRY_CODE) )
							{
								strInfo = strInfo + "<家庭所在国家代码>" + WORK_COUNTRY_CODE + "\r\n";
							}
							string WORK_POSTAL_CODE = mapiContact.PhysicalAddresses.WorkAddress.PostalCode;
							if( !string.IsNullOrEmpty(WORK_POSTAL_CODE) )
							{
								strInfo = strInfo + "<邮编>" + WORK_POSTAL_CODE + "\r\n";
							}
							string WORK_POST_OFFICE_BOX = mapiContact.PhysicalAddresses.WorkAddress.PostOfficeBox;
							if( !string.IsNullOrEmpty(WORK_POST_OFFICE_BOX) )
							{
								strInfo = strInfo + "<工作传呼>" + WORK_POST_OFFICE_BOX + "\r\n";
							}
							string WORK_STATE_PROVINCE = mapiContact.PhysicalAddresses.WorkAddress.StateOrProvince;
							if( !string.IsNullOrEmpty(WORK_STATE_PROVINCE) )
							{
								strInfo = strInfo + "<工作省份>" + WORK_STATE_PROVINCE + "\r\n";
							}
							string WORK_STREET = mapiContact.PhysicalAddresses.WorkAddress.Street;
							if( !string.IsNullOrEmpty(WORK_STREET) )
							{
								strInfo = strInfo + "<工作街道>" + WORK_STREET + "\r\n";
							}
							string OTHER_ADDRESS = mapiContact.PhysicalAddresses.OtherAddress.Address;
							if( !string.IsNullOrEmpty(OTHER_ADDRESS) )
							{
								strInfo = strInfo + "<其他地址>" + OTHER_ADDRESS + "\r\n";
							}
							string OTHER_CITY = mapiContact.PhysicalAddresses.OtherAddress.City;
							if( !string.IsNullOrEmpty(OTHER_CITY) )
							{
								strInfo = strInfo + "<其他所在城市>" + OTHER_CITY + "\r\n";
							}
							string OTHER_COUNTRY = mapiContact.PhysicalAddresses.OtherAddress.Country;
							if( !string.IsNullOrEmpty(OTHER_COUNTRY) )
							{
								strInfo = strInfo + "<其他所在国家>" + OTHER_COUNTRY + "\r\n";
							}
							string OTHER_COUNTRY_CODE = mapiContact.PhysicalAddresses.OtherAddress.CountryCode;
							if( !string.IsNullOrEmpty(OTHER_COUNTRY_CODE) )
							{
								strInfo = strInfo + "<其他所在国家代码>" + OTHER_COUNTRY_CODE + "\r\n";
							}
							string OTHER_POSTAL_CODE = mapiContact.PhysicalAddresses.OtherAddress.PostalCode;
							if( !string.IsNullOrEmpty(OTHER_POSTAL_CODE) )
							{
								strInfo = strInfo + "<其他地址邮编>" + OTHER_POSTAL_CODE + "\r\n";
							}
							string OTHER_POST_OFFICE_BOX = mapiContact.PhysicalAddresses.OtherAddress.PostOfficeBox;
							if( !string.IsNullOrEmpty(OTHER_POST_OFFICE_BOX) )
							{
								strInfo = strInfo + "<其他地址传呼>" + OTHER_POST_OFFICE_BOX + "\r\n";
							}
							string OTHER_STATE_PROVINCE = mapiContact.PhysicalAddresses.OtherAddress.StateOrProvince;
							if( !string.IsNullOrEmpty(OTHER_STATE_PROVINCE) )
							{
								strInfo = strInfo + "<其他省份>" + OTHER_STATE_PROVINCE + "\r\n";
							}
							string OTHER_STREET = mapiContact.PhysicalAddresses.OtherAddress.Street;
							if( !string.IsNullOrEmpty(OTHER_STREET) )
							{
								strInfo = strInfo + "<其他街道>" + OTHER_STREET + "\r\n";
							}
							// For each of the three email slots, the ..._ADDRESS variable is read
							// from DisplayName and the ..._DISPLAY_NAME variable from
							// EmailAddress. The display-name line is therefore written before the
							// address line.
							string EMAIL1_ADDRESS = mapiContact.ElectronicAddresses.Email1.DisplayName;
							if( !string.IsNullOrEmpty(EMAIL1_ADDRESS) )
							{
								strInfo = strInfo + "<电子邮件1显示名称>" + EMAIL1_ADDRESS + "\r\n";
							}
							string EMAIL1_DISPLAY_NAME = mapiContact.ElectronicAddresses.Email1.EmailAddress;
							if( !string.IsNullOrEmpty(EMAIL1_DISPLAY_NAME) )
							{
								strInfo = strInfo + "<电子邮件1地址>" + EMAIL1_DISPLAY_NAME + "\r\n";
							}
							string EMAIL2_ADDRESS = mapiContact.ElectronicAddresses.Email2.DisplayName;
							if( !string.IsNullOrEmpty(EMAIL2_ADDRESS) )
							{
								strInfo = strInfo + "<电子邮件2显示名称>" + EMAIL2_ADDRESS + "\r\n";
							}
							string EMAIL2_DISPLAY_NAME = mapiContact.ElectronicAddresses.Email2.EmailAddress;
							if( !string.IsNullOrEmpty(EMAIL2_DISPLAY_NAME) )
							{
								strInfo = strInfo + "<电子邮件2地址>" + EMAIL2_DISPLAY_NAME + "\r\n";
							}
							string EMAIL3_ADDRESS = mapiContact.ElectronicAddresses.Email3.DisplayName;
							if( !string.IsNullOrEmpty(EMAIL3_ADDRESS) )
							{
								strInfo = strInfo + "<电子邮件3显示名称>" + EMAIL3_ADDRESS + "\r\n";
							}
							string EMAIL3_DISPLAY_NAME = mapiContact.ElectronicAddresses.Email3.EmailAddress;
							if( !string.IsNullOrEmpty(EMAIL3_DISPLAY_NAME) )
							{
								strInfo = strInfo + "<电子邮件3地址>" + EMAIL3_DISPLAY_NAME + "\r\n";
							}
							string ASSISTANT_TELEPHONE = mapiContact.Telephones.AssistantTelephoneNumber;
							if( !string.IsNullOrEmpty(ASSISTANT_TELEPHONE) )
							{
								strInfo = strInfo + "<助理电话>" + ASSISTANT_TELEPHONE + "\r\n";
							}
							string BUSINESS2_PHONE_NUMBER = mapiContact.Telephones.Business2TelephoneNumber;
							if( !string.IsNullOrEmpty(BUSINESS2_PHONE_NUMBER) )
							{
								strInfo = strInfo + "<第二单位电话号码>" + BUSINESS2_PHONE_NUMBER + "\r\n";
							}
							string BUSINESS_PHONE_NUMBER = mapiContact.Telephones.BusinessTelephoneNumber;
							if( !string.IsNullOrEmpty(BUSINESS_PHONE_NUMBER) )
							{
								strInfo = strInfo + "<单位电话号码>" + BUSINESS_PHONE_NUMBER + "\r\n";
							}
							string CALL_BACK_PHONE_NUMBER = mapiContact.Telephones.CallbackTelephoneNumber;
							if( !string.IsNullOrEmpty(CALL_BACK_PHONE_NUMBER) )
							{
								strInfo = strInfo + "<回叫电话号码>" + CALL_BACK_PHONE_NUMBER + "\r\n";
							}
							// The two fax numbers come from ElectronicAddresses rather than
							// Telephones, yet they appear among the telephone lines in the output.
							string HOME_FAX_PHONE_NUMBER = mapiContact.ElectronicAddresses.HomeFax.FaxNumber;
							if( !string.IsNullOrEmpty(HOME_FAX_PHONE_NUMBER) )
							{
								strInfo = strInfo + "<家庭传真电话号码>" + HOME_FAX_PHONE_NUMBER + "\r\n";
							}
							string WORK_FAX_PHONE_NUMBER = mapiContact.ElectronicAddresses.BusinessFax.FaxNumber;
							if( !string.IsNullOrEmpty(WORK_FAX_PHONE_NUMBER) )
							{
								strInfo = strInfo + "<单位传真电话号码>" + WORK_FAX_PHONE_NUMBER + "\r\n";
							}
							string CAR_PHONE_NUMBER = mapiContact.Telephones.CarTelephoneNumber;
							if( !string.IsNullOrEmpty(CAR_PHONE_NUMBER) )
							{
								strInfo = strInfo + "<汽车电话号码>" + CAR_PHONE_NUMBER + "\r\n";
							}
							string WORK_HEADQUARTERS_PHONE_NUMBER = mapiContact.Telephones.CompanyMainTelephoneNumber;
							if( !string.IsNullOrEmpty(WORK_HEADQUARTERS_PHONE_NUMBER) )
							{
								strInfo = strInfo + "<单位总机电话号码>" + WORK_HEADQUARTERS_PHONE_NUMBER + "\r\n";
							}
							string HOME2_PHONE_NUMBER = mapiContact.Telephones.Home2TelephoneNumber;
							if( !string.IsNullOrEmpty(HOME2_PHONE_NUMBER) )
							{
								strInfo = strInfo + "<第二家庭电话号码>" + HOME2_PHONE_NUMBER + "\r\n";
							}
							string HOME_PHONE_NUMBER = mapiContact.Telephones.HomeTelephoneNumber;
							if( !string.IsNullOrEmpty(HOME_PHONE_NUMBER) )
							{
								strInfo = strInfo + "<家庭电话号码>" + HOME_PHONE_NUMBER + "\r\n";
							}
							string ISDN_NUMBER = mapiContact.Telephones.IsdnNumber;
							if( !string.IsNullOrEmpty(ISDN_NUMBER) )
							{
								strInfo = strInfo + "<综合业务数字网号码>" + ISDN_NUMBER + "\r\n";
							}
							string MOBILE_PHONE_NUMBER = mapiContact.Telephones.MobileTelephoneNumber;
							if( !string.IsNullOrEmpty(MOBILE_PHONE_NUMBER) )
							{
								strInfo = strInfo + "<移动电话号码>" + MOBILE_PHONE_NUMBER + "\r\n";
							}
							string OTHER_PHONE_NUMBER = mapiContact.Telephones.OtherTelephoneNumber;
							if( !string.IsNullOrEmpty(OTHER_PHONE_NUMBER) )
							{
								strInfo = strInfo + "<其他电话号码>" + OTHER_PHONE_NUMBER + "\r\n";
							}
							string PAGER_PHONE_NUMBER = mapiContact.Telephones.PagerTelephoneNumber;
							if( !string.IsNullOrEmpty(PAGER_PHONE_NUMBER) )
							{
								strInfo = strInfo + "<传呼电话号码>" + PAGER_PHONE_NUMBER + "\r\n";
							}
							string PRIMARY_PHONE_NUMBER = mapiContact.Telephones.PrimaryTelephoneNumber;
							if( !string.IsNullOrEmpty(PRIMARY_PHONE_NUMBER) )
							{
								strInfo = strInfo + "<主要电话号码>" + PRIMARY_PHONE_NUMBER + "\r\n";
							}
							string RADIO_PHONE_NUMBER = mapiContact.Telephones.RadioTelephoneNumber;
							if( !string.IsNullOrEmpty(RADIO_PHONE_NUMBER) )
							{
								strInfo = strInfo + "<无线电话号码>" + RADIO_PHONE_NUMBER + "\r\n";
							}
							string TELEX_NUMBER = mapiContact.Telephones.TelexNumber;
							if( !string.IsNullOrEmpty(TELEX_NUMBER) )
							{
								strInfo = strInfo + "<无线电传电话号码>" + TELEX_NUMBER + "\r\n";
							}
							string TTYTDD_PHONE_NUMBER = mapiContact.Telephones.TtyTddPhoneNumber;
							if( !string.IsNullOrEmpty(TTYTDD_PHONE_NUMBER) )
							{
								strInfo = strInfo + "<电传通讯设备号码>" + TTYTDD_PHONE_NUMBER + "\r\n";
							}
							// Initials and nickname come from NameInfo but are written last, after
							// all address and telephone lines.
							string INITIALS = mapiContact.NameInfo.Initials;
							if( !string.IsNullOrEmpty(INITIALS) )
							{
								strInfo = strInfo + "<整文>" + INITIALS + "\r\n";
							}
							string NICK_NAME = mapiContact.NameInfo.Nickname;
							if( !string.IsNullOrEmpty(NICK_NAME) )
							{
								strInfo = strInfo + "<绰号>" + NICK_NAME + "\r\n";
							}

							// contact.txt under EDBTempPath is deleted and recreated for every
							// contact, appointment and task, so it only ever holds the latest
							// item's summary. Encoding.UTF8 makes the StreamWriter write a byte
							// order mark before the text.
							string szCDOBodyTempPath = Path.Combine(EDBTempPath, "contact.txt");
							if(File.Exists(szCDOBodyTempPath))
							{File.Delete(szCDOBodyTempPath);}
							using (StreamWriter outfile = new StreamWriter(szCDOBodyTempPath,false, System.Text.Encoding.UTF8))
							{outfile.Write(strInfo);outfile.Close();}

							string szHtmlTempPath = "";
							// The wrapper page has an empty body. It only references the summary
							// file and the body file through two File-List link elements in its
							// head, using their plain local paths as href values.
							string strHtmlBody = "<html xmlns:v=\"urn:schemas-microsoft-com:vml\" xmlns:o=\"urn:schemas-microsoft-com:office:office\" xmlns:w=\"urn:schemas-microsoft-com:office:word\" xmlns=\"http://www.w3.org/TR/REC-html40\">" + "<head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=gb2312\">";
							strHtmlBody = strHtmlBody + "<link rel=\"File-List\" href=\"" + szCDOBodyTempPath + "\">";
							strHtmlBody = strHtmlBody + "<link rel=\"File-List\" href=\"" + szBodyTempPath + "\">";
							strHtmlBody += "</head><body><p>&nbsp;</p></body></html>";
							// Only the wrapper write is guarded here. If it fails, the existence
							// check below decides whether the browser navigates at all.
							try{
							// The wrapper uses the name mapibody.htm, the same as the HTML body
							// file, but lives in EDBTempPath. The two remain separate files only
							// while EDBTempPath is not the system temp folder.
							szHtmlTempPath = Path.Combine(EDBTempPath, "mapibody.htm");
							if(File.Exists(szHtmlTempPath))
							{File.Delete(szHtmlTempPath);}
							using (StreamWriter outfile = new StreamWriter(szHtmlTempPath,false, System.Text.Encoding.UTF8))
							{outfile.Write(strHtmlBody);outfile.Close();}
							}catch(Exception)
							{
							}
            				// new Uri on an absolute local path gives a file URI, so the browser
            				// loads the wrapper from disk. When no wrapper exists, the browser
            				// keeps showing its previous page.
            				if(szHtmlTempPath!="" && File.Exists(szHtmlTempPath))
            				{
            					previewBrowser.Url = new Uri(szHtmlTempPath);
            				}
						}
						else if(mapiMessage.MessageClass.ToLower().Contains("ipm.appointment"))
						{
							string strInfo = "";
							// Appointments follow the contact pattern with a shorter summary:
							// start time, end time, location and subject. A cast failure ends the
							// call in the outer catch, as for contacts.
							Aspose.Email.Mapi.MapiCalendar mapiCalendar = new Aspose.Email.Mapi.MapiCalendar();
							mapiCalendar = (Aspose.Email.Mapi.MapiCalendar)mapiMessage.ToMapiMessageItem();

							DateTime start = mapiCalendar.StartDate;
                            string StartTime = mapiCalendar.StartDate.ToString();
							// DateTime.ToString never returns an empty string, so the start and
							// end lines are always written, in the current culture's date format.
							if( !string.IsNullOrEmpty(StartTime) )
							{
								strInfo = strInfo + "<开始时间>" + StartTime + "\r\n";
							}
							DateTime end = mapiCalendar.EndDate;
							string EndTime = mapiCalendar.EndDate.ToString();
							if( !string.IsNullOrEmpty(EndTime) )
							{
								strInfo = strInfo + "<结束时间>" + EndTime + "\r\n";
							}
							// Location and Subject are checked for null and then for empty, so
							// either line may be missing from the summary.
							if( mapiCalendar.Location != null )
							{
								string LOCATIONS = mapiCalendar.Location;
								if( !string.IsNullOrEmpty(LOCATIONS) )
								{
									strInfo = strInfo + "<会议地点>" + LOCATIONS + "\r\n";
								}
							}
							if( mapiCalendar.Subject != null )
							{
								string SUBJECTS = mapiCalendar.Subject;
								if( !string.IsNullOrEmpty(SUBJECTS) )
								{
									strInfo = strInfo + "<会议主题>" + SUBJECTS + "\r\n";
								}
							}

							// The appointment summary overwrites the same contact.txt and the same
							// wrapper page used by the contact branch.
							string szCDOBodyTempPath = Path.Combine(EDBTempPath, "contact.txt");
							if(File.Exists(szCDOBodyTempPath))
							{File.Delete(szCDOBodyTempPath);}
							using (StreamWriter outfile = new StreamWriter(szCDOBodyTempPath,false, System.Text.Encoding.UTF8))
							{outfile.Write(strInfo);outfile.Close();}

							string szHtmlTempPath = "";
							string strHtmlBody = "<html xmlns:v=\"urn:schemas-microsoft-com:vml\" xmlns:o=\"urn:schemas-microsoft-com:office:office\" xmlns:w=\"urn:schemas-microsoft-com:office:word\" xmlns=\"http://www.w3.org/TR/REC-html40\">" + "<head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=gb2312\">";
							strHtmlBody = strHtmlBody + "<link rel=\"File-List\" href=\"" + szCDOBodyTempPath + "\">";
							strHtmlBody = strHtmlBody + "<link rel=\"File-List\" href=\"" + szBodyTempPath + "\">";
							strHtmlBody += "</head><body><p>&nbsp;</p></body></html>";
							try{
							szHtmlTempPath = Path.Combine(EDBTempPath, "mapibody.htm");
							if(File.Exists(szHtmlTempPath))
							{File.Delete(szHtmlTempPath);}
							using (StreamWriter outfile = new StreamWriter(szHtmlTempPath,false, System.Text.Encoding.UTF8))
							{outfile.Write(strHtmlBody);outfile.Close();}
							}catch(Exception)
							{
							}
            				if(szHtmlTempPath!="" && File.Exists(szHtmlTempPath))
            				{
            					previewBrowser.Url = new Uri(szHtmlTempPath);
            				}
						}
						else if(mapiMessage.MessageClass.ToLower().Contains("ipm.task"))
						{
							string strInfo = "";
							// Tasks write the start date, then the due date under the same label
							// as an appointment's end time, then the subject.
							Aspose.Email.Mapi.MapiTask mapiTask = new Aspose.Email.Mapi.MapiTask();
							mapiTask = (Aspose.Email.Mapi.MapiTask)mapiMessage.ToMapiMessageItem();

							DateTime start = mapiTask.StartDate;
                            string StartTime = mapiTask.StartDate.ToString();
							// As with appointments, both date lines are always present, because a
							// DateTime always formats to a non-empty string.
							if( !string.IsNullOrEmpty(StartTime) )
							{
								strInfo = strInfo + "<开始时间>" + StartTime + "\r\n";
							}
							DateTime end = mapiTask.DueDate;
							string EndTime = mapiTask.DueDate.ToString();
							if( !string.IsNullOrEmpty(EndTime) )
							{
								strInfo = strInfo + "<结束时间>" + EndTime + "\r\n";
							}
							if( mapiTask.Subject != null )
							{
								string SUBJECTS = mapiTask.Subject;
								if( !string.IsNullOrEmpty(SUBJECTS) )
								{
									strInfo = strInfo + "<会议主题>" + SUBJECTS + "\r\n";
								}
							}

							// The summary file, the wrapper page and the navigation step repeat
							// the contact branch exactly.
							string szCDOBodyTempPath = Path.Combine(EDBTempPath, "contact.txt");
							if(File.Exists(szCDOBodyTempPath))
							{File.Delete(szCDOBodyTempPath);}
							using (StreamWriter outfile = new StreamWriter(szCDOBodyTempPath,false, System.Text.Encoding.UTF8))
							{outfile.Write(strInfo);outfile.Close();}

							string szHtmlTempPath = "";
							string strHtmlBody = "<html xmlns:v=\"urn:schemas-microsoft-com:vml\" xmlns:o=\"urn:schemas-microsoft-com:office:office\" xmlns:w=\"urn:schemas-microsoft-com:office:word\" xmlns=\"http://www.w3.org/TR/REC-html40\">" + "<head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=gb2312\">";
							strHtmlBody = strHtmlBody + "<link rel=\"File-List\" href=\"" + szCDOBodyTempPath + "\">";
							strHtmlBody = strHtmlBody + "<link rel=\"File-List\" href=\"" + szBodyTempPath + "\">";
							strHtmlBody += "</head><body><p>&nbsp;</p></body></html>";
							try{
							szHtmlTempPath = Path.Combine(EDBTempPath, "mapibody.htm");
							if(File.Exists(szHtmlTempPath))
							{File.Delete(szHtmlTempPath);}
							using (StreamWriter outfile = new StreamWriter(szHtmlTempPath,false, System.Text.Encoding.UTF8))
							{outfile.Write(strHtmlBody);outfile.Close();}
							}catch(Exception)
							{
							}
            				if(szHtmlTempPath!="" && File.Exists(szHtmlTempPath))
            				{
            					previewBrowser.Url = new Uri(szHtmlTempPath);
            				}
						}
						else
						{
           					// Every other class, such as ordinary mail, shows the body file from
           					// above directly, either .htm or .txt. The path always has a file name
           					// by this point, so the check comes down to whether the file exists.
           					if(szBodyTempPath!="" && File.Exists(szBodyTempPath))
           					{
               					previewBrowser.Url = new Uri(szBodyTempPath);
           					}
					    }
					}
				}catch(Exception)
				{
				}
			}
		}
	}
}
