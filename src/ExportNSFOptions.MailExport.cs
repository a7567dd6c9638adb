/*
 * Exports the entries of one Notes view as mail files. For each entry it collects the Body MIME
 * parts into an HTML string and a plain-text string, reads the subject, sender and recipients, and
 * extracts "$FILE" attachments into a folder for that row. It then passes everything to
 * SaveMessageFile and handles the result according to OutputMode: the .eml is kept, appended to a
 * per-view text log, handed to AddMail, or parsed with Mime.Parse and rebuilt as an Aspose
 * MapiMessage saved as emlx, HTML or msg. The method reads and updates form state (database,
 * OutputMode, SoftwareAs, paths, StopFlag, CurrentLog, UpdateRowCount) and reaches controls
 * through Invoke when it runs off the UI thread.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using Domino;
using App.Integrity;

using System.Runtime.InteropServices;
using MailEncoding;


namespace braroNix
{
    public partial class ExportNSFOptions : Form
    {
		/// <summary>
		/// Does nothing when database is null. viewName is used both to look up the view and to
		/// name the text log file. Setting StopFlag to 1 ends the export at the start of the next
		/// row, and the finally block still closes the log.
		/// </summary>
		private void ExportViewDocuments(string viewName)
		{
			string html;
			StreamWriter log;
			int actualRowCount;
			NotesView view;
			List<AttachmentList> attachmetList;
			string body, txtBody, mime, mimeContent;
			string bodyHtml, bodyText;
			NotesViewEntryCollection viewEntryCollection;
			NotesViewEntry viewEntry;
			NotesDocument doc;
			NotesItem item;
			object[] attachmentList;
			NotesMIMEEntity topMIMEEntity;
			object[] fileValues;
			AttachmentList at;
			string data;
			string sub;
			string file2;
			string sender, receiver, cc, evitrec;
			StreamReader sr;
			string body1;
			Domino.NotesMIMEEntity child;
			Domino.NotesMIMEEntity child1;

			// mime is assigned only here and when a document has a top MIME entity, so its value
			// carries over from one row to the next.
			mime = "";
			// html is the content-type argument handed to SaveMessageFile; each row resets it
			// according to whether an HTML body was found.
			html = IntegrityChecker.LookupString(4606);
			log = null;
			try
			{
				if (database != null)
				{
					int rowCount = 1;
					view = database.GetView(viewName);
					attachmetList = new List<AttachmentList>();
					viewEntryCollection = view.AllEntries;
					// Maximum is raised to the entry count only for views with more than 100
					// entries; smaller views keep the bar's existing Maximum.
					if (viewEntryCollection.Count > 100)
					{
						progressBar.Invoke(new MethodInvoker(delegate { progressBar.Maximum = viewEntryCollection.Count; }));
					}
					// Outside "Database" mode at most 30 entries are processed. A view of 120
					// entries exports 30, and a view of 12 exports all 12. The same mode prefixes
					// the bodies with the demo content further down.
					if (SoftwareAs!="Database")
                    {
						if (viewEntryCollection.Count > 30)
						{
							actualRowCount = 30;
						}
						else
						{
							actualRowCount = viewEntryCollection.Count;
						}
					}
					else
					{
						actualRowCount = viewEntryCollection.Count;
					}
					// The loaded count records the full view size even when actualRowCount caps
					// the export.
					CurrentLog.loaded_message_count = viewEntryCollection.Count;
					// Off the UI thread the log entry is added through AddLogEntryToList; on the
					// UI thread it is added to the list view directly.
					if (progressBar.InvokeRequired)
					{
						progressBar.Invoke(new MethodInvoker(AddLogEntryToList));
					}
					else if (CurrentLog!=null)
					{
						entryListView.AddObject(CurrentLog);
						entryListView.RefreshObject(CurrentLog);
						entryListView.EnsureVisible(entryListView.GetItemCount() - 1);
					}
                    // Only this output mode opens a log, named after the view, for example "Inbox"
                    // gives CurrentExportPath\Inbox.txt. In every other mode log stays null, which
                    // is why the finally block checks it.
                    if (OutputMode == IntegrityChecker.LookupString(5110))
                    {
						string file = CurrentExportPath + Path.DirectorySeparatorChar + viewName + ".txt";
						log = new StreamWriter(file);
					}

					// rowCount is 1-based and runs through actualRowCount inclusive, matching the
					// positions GetNthEntry takes.
					while (rowCount <= actualRowCount)
					{
						string subject;
						// The stop request is checked once per row, before that row's entry is
						// read.
						if (StopFlag == 1)
						{
							return;
						}

						// Resetting these per row means a document whose body cannot be read
						// exports with empty bodies rather than the previous message's text.
						body = "";
						mimeContent = "";
						bodyText = "";
						txtBody = "";
						// The body read has its own try. If it throws, the row still goes on to
						// the header read below, with whatever body strings were built so far.
						try
						{
							viewEntry = viewEntryCollection.GetNthEntry(rowCount);
							if (viewEntry != null)
							{
								doc = viewEntry.Document;
								item = doc.GetFirstItem("Body");

								bodyHtml = "";
								if (item != null)
								{

									topMIMEEntity = item.GetMIMEEntity();
									if (topMIMEEntity != null)
									{

										mime = topMIMEEntity.Headers.ToString();
										// For multipart bodies every entity in the tree is
										// visited. Each HTML or plain part found is appended, so
										// several matching parts end up concatenated.
										if (topMIMEEntity.ContentType.ToString() == "multipart")
										{
											// Walks the tree depth-first. The next entity is the
											// current one's first child; without one, its next
											// sibling; without that, the parent's next sibling.
											// When all of these are null the loop ends. With one
											// container holding two leaves, the order is:
											// container, first leaf, second leaf, then the
											// container's next sibling.
											for (child = topMIMEEntity.GetFirstChildEntity(); child != null; child = child1)
											{
												// Quoted-printable parts are passed through
												// DecodeBase64Utf8. The looked-up string is then
												// turned back into "=", and each "=" at a line end
												// is removed, which joins lines that
												// quoted-printable wraps with a trailing "=".
												if (child.Encoding.ToString() == "quoted-printable")
												{
													// Only the subtype matching LookupString(4606) feeds
													// bodyHtml, and only "plain" feeds bodyText. Other
													// subtypes, such as attachment parts, add nothing to
													// either body.
													if (child.ContentSubType.ToString() == IntegrityChecker.LookupString(4606))
													{
														mimeContent = child.ContentAsText;
														mimeContent = DecodeBase64Utf8(mimeContent);
														mimeContent = mimeContent.Replace(IntegrityChecker.LookupString(230010), "=");
														mimeContent = mimeContent.Replace("=" + Environment.NewLine, "");
														bodyHtml = bodyHtml + mimeContent;
													}
													else if (child.ContentSubType.ToString() == "plain")
													{
														mimeContent = child.ContentAsText;
														bodyText = bodyText + DecodeBase64Utf8(mimeContent);
													}
												}
												else if (child.ContentSubType.ToString() == IntegrityChecker.LookupString(4606))
												{
													mimeContent = child.ContentAsText;

													mimeContent = mimeContent.Replace(IntegrityChecker.LookupString(230010), "=");
													mimeContent = mimeContent.Replace("=" + Environment.NewLine, "");
													bodyHtml = bodyHtml + mimeContent;
												}
												else if (child.ContentSubType.ToString() == "plain")
												{
													bodyText = bodyText + child.ContentAsText;
												}
												// The next entity is worked out after the current
												// one has been used, so the for loop's step just
												// moves to child1.
												child1 = child.GetFirstChildEntity();
												if (child1 == null)
												{
													child1 = child.GetNextSibling();
													if (child1 == null)
													{
														child1 = child.GetParentEntity();
														if (child1 != null)
														{
															child1 = child1.GetNextSibling();
														}
													}
												}
											}
										}
										else
										{
											// Single-part body. Here the removed line-break
											// pattern is "=", newline and "3D" together, unlike
											// the multipart branch.
											if (topMIMEEntity.Encoding.ToString() == "quoted-printable")
											{
												// A failure reading this part is ignored, which
												// leaves the bodies empty for this row.
												try
												{
													if (topMIMEEntity.ContentSubType.ToString() == IntegrityChecker.LookupString(4606))
													{
														mimeContent = topMIMEEntity.ContentAsText;
														mimeContent = DecodeBase64Utf8(mimeContent);
														mimeContent = mimeContent.Replace(IntegrityChecker.LookupString(230010), "=");
														mimeContent = mimeContent.Replace("=" + Environment.NewLine + "3D", "");
														bodyHtml = bodyHtml + mimeContent;
													}
													else if (topMIMEEntity.ContentSubType.ToString() == "plain")
													{
														mimeContent = topMIMEEntity.ContentAsText;
														bodyText = bodyText + DecodeBase64Utf8(mimeContent);
													}
												}
												catch (Exception)
												{
												}
											}
											else
											{
												try
												{
													if (topMIMEEntity.ContentSubType.ToString() == IntegrityChecker.LookupString(4606))
													{
														// An unencoded HTML single part replaces bodyHtml
														// instead of appending, since nothing else can have
														// filled it yet.
														bodyHtml = topMIMEEntity.ContentAsText;
													}
													else if (topMIMEEntity.ContentSubType.ToString() == "plain")
													{
														bodyText = bodyText + topMIMEEntity.ContentAsText;
													}
												}
												catch (Exception)
												{

												}

											}
											if (bodyHtml == null)
											{
												bodyHtml = item.Text;
											}
										}
									}
									// Outside "Database" mode demoContenetHtml and
									// demoContenetText are put in front of both bodies. This runs
									// whenever the Body item exists, even if it has no MIME
									// entity.
									if (SoftwareAs != "Database")
									{
										body = demoContenetHtml + bodyHtml;
										txtBody = demoContenetText + bodyText;
									}
									else
									{
										body = bodyHtml;
										txtBody = bodyText;

									}
								}
							}
							viewEntry = null;
						}
						catch (Exception)
						{

						}
						// The entry is fetched again by position for the header fields. This read
						// has its own try, so a failure in body parsing does not lose the subject
						// or addresses, and a failure here leaves them blank.
						viewEntry = viewEntryCollection.GetNthEntry(rowCount);
						subject = "";
						sender = "";
						receiver = "";
						cc = "";
						evitrec = "";
						if (viewEntry != null)
						{
							try
							{
								doc = viewEntry.Document;
								// GetFirstArrayItemText takes the item's value array and returns
								// text for its first element.
								subject = GetFirstArrayItemText(doc.GetItemValue("Subject"));
								receiver = GetFirstArrayItemText(doc.GetItemValue("SendTo"));
								GetFirstArrayItemText(doc.GetItemValue("DeliveredDate"));
								GetFirstArrayItemText(doc.GetItemValue("Categories"));
								sender = GetFirstArrayItemText(doc.GetItemValue("From"));
								cc = GetFirstArrayItemText(doc.GetItemValue("CopyTo"));
                                // The list is rebuilt per row, so attachments never carry over
                                // between documents.
                                attachmetList = new List<AttachmentList>();
                                if (doc.HasEmbedded)
                                {
                                    attachmentList = (object[])doc.Items;
                                    foreach (NotesItem item1 in attachmentList)
                                    {
                                        // Only items named "$FILE" count as attachments, and the
                                        // first value is the file name. Row 7 extracts into
                                        // tempPath + "7", for example to tempPath7\report.pdf.
                                        // evitrec joins the extracted paths with "¶", such as
                                        // "a.pdf¶b.doc¶", and goes to SaveMessageFile.
                                        if (item1.Name.Equals("$FILE"))
                                        {
                                            fileValues = (object[])item1.Values;
                                            data = fileValues[0].ToString();
                                            sub = tempPath + rowCount.ToString();
                                            Directory.CreateDirectory(sub);
                                            file2 = sub + Path.DirectorySeparatorChar + Path.GetFileName(fileValues[0].ToString());
                                            at = new AttachmentList();
                                            at.fileName = data;
                                            at.filepath = file2;
                                            attachmetList.Add(at);
                                            doc.GetAttachment(fileValues[0].ToString()).ExtractFile(file2);
                                            evitrec += file2 + "¶";
                                        }
                                    }
                                }
                            }
                            catch (Exception)
							{
							}
						}
						viewEntry = null;
						// A non-empty body is treated as HTML, and charset declarations are
						// stripped or rewritten: iso-8859-1 becomes utf-8, and several others and
						// empty ones are removed. Otherwise html becomes "text/plain" and the
						// plain-text body is used instead.
						if (body.Length > 0)
						{
							html = IntegrityChecker.LookupString(4606);
							body = body.Replace("charset=\"us-ascii\"", "");
							body = body.Replace("charset=\"utf-8\"", "");
							body = body.Replace(IntegrityChecker.LookupString(230010), "");
							body = body.Replace("charset=windows-1250", "");
							body = body.Replace("charset=iso-8859-2", "");
							body = body.Replace("charset=iso-8859-1", "charset=utf-8");
							body = body.Replace("charset=\";\"", "");
							body = body.Replace("charset=\"\"", "");
							body = body.Replace("charset=iso-8859-8-i", "");
							body = body.Replace("instanceID=\"\"", "");
							body = body.Replace(IntegrityChecker.LookupString(230468), "");
							body = body.Replace(IntegrityChecker.LookupString(230478), "");
							body = body.Replace(IntegrityChecker.LookupString(230488), "");
							body = body.Replace(IntegrityChecker.LookupString(230498), "");
						}
						else
						{
							html = "text/plain";
							body = txtBody;
						}
						// The saved count is set to the row number before any output mode runs.
						CurrentLog.saved_message_count = rowCount;
						// Output is chosen by comparing OutputMode with looked-up strings. If none
						// matches, nothing is written for the row, but the progress bar still
						// advances.
						if (OutputMode == IntegrityChecker.LookupString(4938))
						{
							// The file name is the cleaned subject plus "_" and the row number, so
							// messages with the same subject do not overwrite each other. For
							// example, row 4 gives <subject>_4.eml.
							string emlfile = subject;
							emlfile = ExportMSGOptions.RemoveSpecialCharacters(emlfile);
							string emlFile2 = CurrentExportPath + Path.DirectorySeparatorChar + emlfile + "_" + rowCount.ToString() + ".eml";
							// When the full path exceeds 250 characters, only the first 50
							// characters of the subject are kept. Math.Min keeps Substring in
							// range for shorter subjects.
							if (emlFile2.Length > 250)
							{
								emlFile2 = CurrentExportPath + Path.DirectorySeparatorChar + emlfile.Substring(0, Math.Min(50, emlfile.Length)) + "_" + rowCount.ToString() + ".eml";
							}
							SaveMessageFile(emlFile2, mime, body, html, evitrec, sender, receiver, cc, subject);
							// The counter and the label are changed on the UI thread through
							// Invoke.
							statusLabel.Invoke(new MethodInvoker(delegate {
												CurrentLog.saved_message_count++;
												statusLabel.Text = UpdateRowCount.ToString() + " out of " + NotesDbCount;
																		}));
						}
						else if (OutputMode == IntegrityChecker.LookupString(5110))
						{
							// Text-log mode writes a temporary .eml and reads it back whole. It
							// appends it to the log after a "Datum: " line holding the current
							// local time, then deletes the temporary file.
							string eml = subject;
							eml = ExportMSGOptions.RemoveSpecialCharacters(eml);
							string emlfile = tempPath + Path.DirectorySeparatorChar + eml + "_" + rowCount.ToString() + ".eml";
							if (emlfile.Length > 250)
							{
								emlfile = CurrentExportPath + Path.DirectorySeparatorChar + eml.Substring(0, Math.Min(50, eml.Length)) + "_" + rowCount.ToString() + ".eml";
							}
							SaveMessageFile(emlfile, mime, body, html, evitrec, sender, receiver, cc, subject);
							file2 = "Datum: " + System.DateTime.Now.ToString();
							sr = new StreamReader(emlfile);
							body1 = sr.ReadToEnd();
							sr.Close();
							log.Write(file2);
							log.WriteLine();
							log.Write(body1);
							log.WriteLine();
							if (File.Exists(emlfile))
							{
								File.Delete(emlfile);
							}
							statusLabel.Invoke(new MethodInvoker(delegate {
                                                    UpdateRowCount++;
                                                    statusLabel.Text = UpdateRowCount.ToString() + " out of " + NotesDbCount;
												}));
						}

						else if (OutputMode == IntegrityChecker.LookupString(376))
						{
							// Every row uses the same temporary file, tempPath plus
							// LookupString(6334), so each message overwrites the previous one
							// before AddMail reads it.
							string emlmsg = tempPath + IntegrityChecker.LookupString(6334);
							SaveMessageFile(emlmsg, mime, body, html, evitrec, sender, receiver, cc, subject);
							AddMail(emlmsg);
							statusLabel.Invoke(new MethodInvoker(delegate {
																			UpdateRowCount++;
																			statusLabel.Text = UpdateRowCount.ToString() + " out of " + NotesDbCount;
																		}));
						}
						else if (OutputMode == IntegrityChecker.LookupString(4646))
						{
							// The message is first written to the shared temporary file, then
							// parsed and rebuilt as an Aspose MapiMessage.
							string emlxfile = tempPath + IntegrityChecker.LookupString(6334);
							SaveMessageFile(emlxfile, mime, body, html, evitrec, sender, receiver, cc, subject);

							string emlxfiel1 = subject;
							emlxfiel1 = ExportMSGOptions.RemoveSpecialCharacters(emlxfiel1);
							string emlxfile1 = CurrentExportPath + Path.DirectorySeparatorChar + emlxfiel1 + "_" + rowCount.ToString() + ".emlx";

							if (emlxfile1.Length > 250)
							{
								emlxfile1 = CurrentExportPath + Path.DirectorySeparatorChar + emlxfiel1.Substring(0, Math.Min(50, emlxfiel1.Length)) + "_" + rowCount.ToString() + ".emlx";
							}


							try
							{
								// Any failure while parsing, converting or saving is swallowed.
								// The row then produces no file, but UpdateRowCount still
								// advances.
								Mime MimeFormat = Mime.Parse(emlxfile);

								MimeEntity[] childs = MimeFormat.MimeEntities;

								Aspose.Email.Mapi.MapiMessage objMapiMessage = new Aspose.Email.Mapi.MapiMessage();

								if (childs != null)
								{

									try
									{
										// Headers are copied and the subject is taken from the
										// parsed message, and the message is marked read. A
										// failure here is ignored, and the message is still built
										// and saved.
										ExportMSGOptions.GetMessageHeader(MimeFormat, objMapiMessage);
										subject = MimeFormat.MainEntity.Subject;
										objMapiMessage.SetMessageFlags(Aspose.Email.Mapi.MapiMessageFlags.MSGFLAG_READ);
									}
									catch
									{

									}


									//read attachment
									//count to iterates each entity
									int i3 = 0;
									// Attachments without a ContentDisposition_FileName are
									// skipped. Each one is added with Data first and with
									// DataEncoded if that throws; if both throw, the attachment is
									// dropped.
									int counter3 = MimeFormat.Attachments.Length;
									for (i3 = 0; i3 < counter3; ++i3)
									{
										if (MimeFormat.Attachments[i3].ContentDisposition_FileName != null)
										{
											try
											{
												// Add attachment object to the collection of attachments
												objMapiMessage.Attachments.Add(
														// Get the name of the attachment to be saved with the message
														MimeFormat.Attachments[i3].ContentDisposition_FileName,
														//Get the attachment in binary form
														MimeFormat.Attachments[i3].Data);
											}
											catch
											{
												try
												{
													// Add attachment object to the collection of attachments
													objMapiMessage.Attachments.Add(
															// Get the name of the attachment to be saved with the message
															MimeFormat.Attachments[i3].ContentDisposition_FileName,
															//Get the attachment in binary form
															MimeFormat.Attachments[i3].DataEncoded);
												}
												catch { }
											}
										}
									}

									try
									{
										// BodyHtml wins if present. Otherwise BodyText is used, as
										// HTML when it contains "<html" (a case-sensitive check)
										// and as plain text when not. Otherwise each entity with
										// Data sets the plain body in turn, so the last such
										// entity is what remains.
										if (MimeFormat.BodyHtml != null)
										{
											objMapiMessage.SetBodyContent(MimeFormat.BodyHtml, Aspose.Email.Mapi.BodyContentType.Html);
										}
										else if (MimeFormat.BodyText != null)
										{
											if (MimeFormat.BodyText.Contains("<html"))
											{
												objMapiMessage.SetBodyContent(MimeFormat.BodyText, Aspose.Email.Mapi.BodyContentType.Html);
											}
											else
											{
												objMapiMessage.SetBodyContent(MimeFormat.BodyText, Aspose.Email.Mapi.BodyContentType.PlainText);
											}
										}
										else
										{
											int i4 = MimeFormat.MimeEntities.Length;
											if (i4 > 0)
											{
												int i5;
												for (i5 = 0; i5 < i4; i5++)
												{
													MimeEntity childEntity = MimeFormat.MimeEntities[i5];
													if (childEntity.Data != null)
													{
														Byte[] childdata = childEntity.Data;
														objMapiMessage.SetBodyContent(ReadBytesAsText(childdata), Aspose.Email.Mapi.BodyContentType.PlainText);
													}
												}
											}
										}
									}
									catch { }

								}

								// The rebuilt message is written in emlx format to the export
								// path.
								objMapiMessage.Save(emlxfile1, Aspose.Email.SaveOptions.CreateSaveOptions(Aspose.Email.MailMessageSaveType.EmlxFormat));

							}
							catch
							{
							}
							statusLabel.Invoke(new MethodInvoker(delegate {
												UpdateRowCount++;
												statusLabel.Text = UpdateRowCount.ToString() + " out of " + NotesDbCount;
																		}));
						}
						else if (OutputMode == IntegrityChecker.LookupString(4606))
						{
							// HTML mode follows the same parse-and-rebuild steps as emlx; only the
							// extension and the save type differ.
							string htmltmp = tempPath + IntegrityChecker.LookupString(6334);
							SaveMessageFile(htmltmp, mime, body, html, evitrec, sender, receiver, cc, subject);
							string htmlfile = subject;
							htmlfile = ExportMSGOptions.RemoveSpecialCharacters(htmlfile);
							string htmlxfile = CurrentExportPath + Path.DirectorySeparatorChar + htmlfile + "_" + rowCount.ToString() + ".html";

							if (htmlxfile.Length > 250)
							{
								htmlxfile = CurrentExportPath + Path.DirectorySeparatorChar + htmlfile.Substring(0, Math.Min(50, htmlfile.Length)) + "_" + rowCount.ToString() + ".html";
							}


							try
							{
								Mime MimeFormat = Mime.Parse(htmltmp);

								MimeEntity[] childs = MimeFormat.MimeEntities;

								Aspose.Email.Mapi.MapiMessage objMapiMessage = new Aspose.Email.Mapi.MapiMessage();

								if (childs != null)
								{

									try
									{
										ExportMSGOptions.GetMessageHeader(MimeFormat, objMapiMessage);
										subject = MimeFormat.MainEntity.Subject;
										objMapiMessage.SetMessageFlags(Aspose.Email.Mapi.MapiMessageFlags.MSGFLAG_READ);
									}
									catch
									{

									}


									//read attachment
									//count to iterates each entity
									int i3 = 0;
									int counter3 = MimeFormat.Attachments.Length;
									for (i3 = 0; i3 < counter3; ++i3)
									{
										if (MimeFormat.Attachments[i3].ContentDisposition_FileName != null)
										{
											try
											{
												// Add attachment object to the collection of attachments
												objMapiMessage.Attachments.Add(
														// Get the name of the attachment to be saved with the message
														MimeFormat.Attachments[i3].ContentDisposition_FileName,
														//Get the attachment in binary form
														MimeFormat.Attachments[i3].Data);
											}
											catch
											{
												try
												{
													// Add attachment object to the collection of attachments
													objMapiMessage.Attachments.Add(
															// Get the name of the attachment to be saved with the message
															MimeFormat.Attachments[i3].ContentDisposition_FileName,
															//Get the attachment in binary form
															MimeFormat.Attachments[i3].DataEncoded);
												}
												catch
												{
												}
											}
										}
									}

									try
									{
										if (MimeFormat.BodyHtml != null)
										{
											objMapiMessage.SetBodyContent(MimeFormat.BodyHtml, Aspose.Email.Mapi.BodyContentType.Html);
										}
										else if (MimeFormat.BodyText != null)
										{
											if (MimeFormat.BodyText.Contains("<html"))
											{
												objMapiMessage.SetBodyContent(MimeFormat.BodyText, Aspose.Email.Mapi.BodyContentType.Html);
											}
											else
											{
												objMapiMessage.SetBodyContent(MimeFormat.BodyText, Aspose.Email.Mapi.BodyContentType.PlainText);
											}
										}
										else
										{
											int i4 = MimeFormat.MimeEntities.Length;
											if (i4 > 0)
											{
												int i5;
												for (i5 = 0; i5 < i4; i5++)
												{
													MimeEntity childEntity = MimeFormat.MimeEntities[i5];
													if (childEntity.Data != null)
													{
														Byte[] childdata = childEntity.Data;
														objMapiMessage.SetBodyContent(ReadBytesAsText(childdata), Aspose.Email.Mapi.BodyContentType.PlainText);
													}
												}
											}
										}
									}
									catch { }

								}

								objMapiMessage.Save(htmlxfile, Aspose.Email.SaveOptions.CreateSaveOptions(Aspose.Email.MailMessageSaveType.HtmlFormat));

							}
							catch
							{
							}
							statusLabel.Invoke(new MethodInvoker(delegate {
																			UpdateRowCount++;
																			statusLabel.Text = UpdateRowCount.ToString() + " out of " + NotesDbCount;
																		}));
						}
						else if (OutputMode == IntegrityChecker.LookupString(1680))
						{

                            // msg mode rebuilds the message the same way. Its extension comes from
                            // LookupString(8344), and it is saved with DefaultMsgUnicode.
                            string msgfile1 = tempPath + IntegrityChecker.LookupString(6334);
							SaveMessageFile(msgfile1, mime, body, html, evitrec, sender, receiver, cc, subject);

							string msg = subject;
							msg = ExportMSGOptions.RemoveSpecialCharacters(msg);
							string msgxfile1 = CurrentExportPath + Path.DirectorySeparatorChar + msg + "_" + rowCount.ToString() + IntegrityChecker.LookupString(8344);

							if (msgxfile1.Length > 250)
							{
								msgxfile1 = CurrentExportPath + Path.DirectorySeparatorChar + msg.Substring(0, Math.Min(50, msg.Length)) + "_" + rowCount.ToString() + IntegrityChecker.LookupString(8344);
							}


							try
							{
								Mime MimeFormat = Mime.Parse(msgfile1);

								MimeEntity[] childs = MimeFormat.MimeEntities;

								Aspose.Email.Mapi.MapiMessage objMapiMessage = new Aspose.Email.Mapi.MapiMessage();
								if (childs != null)
								{

									try
									{
										ExportMSGOptions.GetMessageHeader(MimeFormat, objMapiMessage);
										subject = MimeFormat.MainEntity.Subject;
										objMapiMessage.SetMessageFlags(Aspose.Email.Mapi.MapiMessageFlags.MSGFLAG_READ);
									}
									catch
									{

									}


									int i3 = 0;
									int counter3 = MimeFormat.Attachments.Length;
									for (i3 = 0; i3 < counter3; ++i3)
									{
										if (MimeFormat.Attachments[i3].ContentDisposition_FileName != null)
										{
											try
											{
												objMapiMessage.Attachments.Add(
														MimeFormat.Attachments[i3].ContentDisposition_FileName,
														MimeFormat.Attachments[i3].Data);
											}
											catch
											{
												try
												{
													objMapiMessage.Attachments.Add(
															MimeFormat.Attachments[i3].ContentDisposition_FileName,
															MimeFormat.Attachments[i3].DataEncoded);
												}
												catch
												{
												}
											}
										}
									}

									try
									{
										if (MimeFormat.BodyHtml != null)
										{
											objMapiMessage.SetBodyContent(MimeFormat.BodyHtml, Aspose.Email.Mapi.BodyContentType.Html);
										}
										else if (MimeFormat.BodyText != null)
										{
											if (MimeFormat.BodyText.Contains("<html"))
											{
												objMapiMessage.SetBodyContent(MimeFormat.BodyText, Aspose.Email.Mapi.BodyContentType.Html);
											}
											else
											{
												objMapiMessage.SetBodyContent(MimeFormat.BodyText, Aspose.Email.Mapi.BodyContentType.PlainText);
											}
										}
										else
										{
											int i4 = MimeFormat.MimeEntities.Length;
											if (i4 > 0)
											{
												int i5;
												for (i5 = 0; i5 < i4; i5++)
												{
													MimeEntity childEntity = MimeFormat.MimeEntities[i5];
													if (childEntity.Data != null)
													{
														Byte[] childdata = childEntity.Data;
														objMapiMessage.SetBodyContent(ReadBytesAsText(childdata), Aspose.Email.Mapi.BodyContentType.PlainText);
													}
												}
											}
										}
									}
									catch { }

								}
								objMapiMessage.Save(msgxfile1, Aspose.Email.SaveOptions.DefaultMsgUnicode);

							}
							catch
							{
							}
							statusLabel.Invoke(new MethodInvoker(delegate {
																			UpdateRowCount++;
																			statusLabel.Text = UpdateRowCount.ToString() + " out of " + NotesDbCount;
																		}));
						}
						// The bar's value is the 1-based row number. On the UI thread the log
						// entry is also refreshed directly.
						if (progressBar.InvokeRequired)
						{
							progressBar.Invoke(new MethodInvoker(delegate { progressBar.Value = rowCount; }));
						}
						else
						{
							progressBar.Value = rowCount;
							if (CurrentLog != null)
							{
								entryListView.RefreshObject(CurrentLog);
							}
						}
						rowCount++;
					}
					// The log is closed after the loop. The finally block calls Close again when
					// log is not null, and StreamWriter accepts a repeated Close.
					if (OutputMode == IntegrityChecker.LookupString(5110))
					{
						log.Close();
					}
					view = null;
					viewEntryCollection = null;
				}
			}
			catch (Exception ex)
			{
				// Exceptions outside the per-row try blocks, such as a failure opening the view or
				// creating the log file, end the export and are shown in a message box.
				MessageBox.Show(ex.Message.ToString());
			}
			finally
			{
				if (log != null)
				{
					log.Close();
				}
			}
		}

	}
}
