/*
 * Checks whether a license stored under a key in HKEY_CURRENT_USER reports an expected status, and
 * gathers product details along the way. CheckLicense reads the stored license string, decrypts it
 * with Decrypt (AES with a PBKDF2-derived key) and decompresses it, then parses the XML into
 * License. It returns true only when the status field matches. Product details come from the
 * cached registry value, or else from a web download or a built-in XML text; they are written back
 * with CacheProductXml and parsed into ProductInfo. OpenDatabase opens an ESENT database read-only
 * and keeps the instance, session and database handles in fields that CloseDatabase later uses.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Net.Mail;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using App.Integrity;
using Microsoft.Win32;

using Microsoft.Isam.Esent.Interop;

namespace braroNix
{
	public partial class braroNix : Form
	{
		/// <summary>
		/// Reverses the encryption of a stored license string: it swaps one looked-up substring for
		/// another, base64-decodes, decrypts with AES and reads the plaintext as UTF-16. Bad
		/// base64, a wrong key or bad padding throws, and CheckLicense catches it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string Decrypt(string cipherText)
		{
			string password = IntegrityChecker.LookupString(211252);
			// Runs before base64 decoding, so the decoder only ever sees the substituted text; a
			// null cipherText throws here.
			cipherText = cipherText.Replace(IntegrityChecker.LookupString(412), IntegrityChecker.LookupString(4706));
			byte[] buffer = Convert.FromBase64String(cipherText);
			using (Aes aes = Aes.Create())
			{
				// Given only a password and a salt, Rfc2898DeriveBytes uses its default iteration
				// count and SHA-1. The encrypting side must use the same password, salt and
				// parameters or decryption fails.
				Rfc2898DeriveBytes keyDerivation = new Rfc2898DeriveBytes(password, Encoding.ASCII.GetBytes("SALT-PLACEHOLDER"));
				// Key and IV come from one derived byte stream, so order matters: the first 32
				// bytes form the AES-256 key and the next 16 the IV, and swapping these calls
				// would change both.
				aes.Key = keyDerivation.GetBytes(32);
				aes.IV = keyDerivation.GetBytes(16);
				using (MemoryStream memoryStream = new MemoryStream())
				{
					using (CryptoStream cryptoStream = new CryptoStream(memoryStream, aes.CreateDecryptor(), CryptoStreamMode.Write))
					{
						cryptoStream.Write(buffer, 0, buffer.Length);
						// Closing flushes the final block and strips padding; reading memoryStream
						// before this would miss the last block.
						cryptoStream.Close();
					}
					// Decoded as UTF-16 little-endian, so the encrypting side must have encoded
					// the text the same way.
					cipherText = Encoding.Unicode.GetString(memoryStream.ToArray());
				}
			}
			return cipherText;
		}

		/// <summary>
		/// Picks a fixed list of 15 column names by table name. One list is shared by two table
		/// names and another serves a third; the two lists each hold two names the other lacks. Any
		/// other name gets a one-element array holding an empty string.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string[] GetColumnNames(string tableName)
		{
			string[] fallback = new string[1]
			{
				""
			};
			string[] columnNames;
			try
			{
				columnNames = ((tableName != IntegrityChecker.LookupString(3310) && tableName != IntegrityChecker.LookupString(3322)) ? ((tableName != IntegrityChecker.LookupString(3390)) ? fallback : new string[15]
				{
					IntegrityChecker.LookupString(3548),
					IntegrityChecker.LookupString(3560),
					IntegrityChecker.LookupString(3570),
					IntegrityChecker.LookupString(3582),
					IntegrityChecker.LookupString(1704),
					IntegrityChecker.LookupString(1732),
					IntegrityChecker.LookupString(3594),
					IntegrityChecker.LookupString(1876),
					IntegrityChecker.LookupString(3608),
					IntegrityChecker.LookupString(1938),
					IntegrityChecker.LookupString(3632),
					IntegrityChecker.LookupString(3642),
					IntegrityChecker.LookupString(3654),
					IntegrityChecker.LookupString(3664),
					IntegrityChecker.LookupString(3678)
				}) : new string[15]
				{
					IntegrityChecker.LookupString(3548),
					IntegrityChecker.LookupString(3560),
					IntegrityChecker.LookupString(3570),
					IntegrityChecker.LookupString(3582),
					IntegrityChecker.LookupString(1704),
					IntegrityChecker.LookupString(3594),
					IntegrityChecker.LookupString(1876),
					IntegrityChecker.LookupString(3608),
					IntegrityChecker.LookupString(3618),
					IntegrityChecker.LookupString(3632),
					IntegrityChecker.LookupString(3642),
					IntegrityChecker.LookupString(3654),
					IntegrityChecker.LookupString(3664),
					IntegrityChecker.LookupString(3678),
					IntegrityChecker.LookupString(1362)
				});
			}
			catch
			{
				// An exception from any lookup yields the same one-element fallback as an unknown
				// table.
				columnNames = fallback;
			}
			return columnNames;
		}

		/// <summary>
		/// Returns true only when licenseXml ends up non-empty and License.STATUS then equals a
		/// looked-up value; a missing registry key always returns false. Product details are loaded
		/// into ProductInfo whether or not the key exists.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CheckLicense()
		{
			string licenseXml = "";
			string productXml = "";
			try
			{
			// The WMI results are read and discarded and any WMI failure is ignored, so this loop
			// does not affect the outcome.
			foreach (ManagementObject managementObject in new ManagementObjectSearcher(IntegrityChecker.LookupString(211308))
				.Get())
			{
				managementObject[IntegrityChecker.LookupString(211370)].ToString();
			}
			}
			catch
			{
			}
			// With no key, product details are still fetched and cached, but the method returns
			// false without looking at a license.
			RegistryKey licenseKey = Registry.CurrentUser.OpenSubKey(LicenseMessage);
			if (licenseKey == null)
			{
				if (productXml == "")
				{
					// The address is a looked-up prefix followed by LicenseStatus; any network
					// error leaves productData null and falls through to the built-in text.
					string productUrl = IntegrityChecker.LookupString(211398) + LicenseStatus;
					byte[] productData = null;
					try
					{
						using (WebClient webClient = new WebClient())
						{
							productData = webClient.DownloadData(productUrl);
						}
					}
					catch
					{
					}
					if (productData != null)
					{
						productXml = Encoding.GetEncoding(IntegrityChecker.LookupString(211520)).GetString(productData);
					}
					else
					{
						// Fallback product XML is assembled from sixteen looked-up fragments
						// joined in order.
						productXml = IntegrityChecker.LookupString(211548);
						productXml += IntegrityChecker.LookupString(211646);
						productXml += IntegrityChecker.LookupString(211670);
						productXml += IntegrityChecker.LookupString(211802);
						productXml += IntegrityChecker.LookupString(211874);
						productXml += IntegrityChecker.LookupString(211962);
						productXml += IntegrityChecker.LookupString(212078);
						productXml += IntegrityChecker.LookupString(212140);
						productXml += IntegrityChecker.LookupString(212290);
						productXml += IntegrityChecker.LookupString(212374);
						productXml += IntegrityChecker.LookupString(212470);
						productXml += IntegrityChecker.LookupString(212624);
						productXml += IntegrityChecker.LookupString(212794);
						productXml += IntegrityChecker.LookupString(212956);
						productXml += IntegrityChecker.LookupString(213126);
						productXml += IntegrityChecker.LookupString(213286);
					}
					// CacheProductXml creates the key through CreateSubKey, so later calls find it
					// and take the license branch below.
					CacheProductXml(productXml);
				}
				if (productXml != "")
				{
					try
					{
						XDocument productDocument = ParseXml(productXml);
						if (productDocument != null)
						{
							// Elements on an XDocument only looks at the root, so the product
							// XML's root element must carry this name. A missing child throws
							// NullReferenceException, which keeps the ProductInfo fields already
							// assigned and skips the rest.
							foreach (XElement productElement in productDocument.Elements(IntegrityChecker.LookupString(213310)))
							{
								ProductInfo.pd_title = productElement.Element(IntegrityChecker.LookupString(213328)).Value.ToString();
								ProductInfo.pd_version = productElement.Element(IntegrityChecker.LookupString(213348)).Value.ToString();
								ProductInfo.pd_buyurl = productElement.Element(IntegrityChecker.LookupString(213372)).Value.ToString();
								ProductInfo.pd_sales = productElement.Element(IntegrityChecker.LookupString(213394)).Value.ToString();
								ProductInfo.pd_support = productElement.Element(IntegrityChecker.LookupString(213414)).Value.ToString();
								ProductInfo.pd_helpurl = productElement.Element(IntegrityChecker.LookupString(213438)).Value.ToString();
								ProductInfo.pd_support_url = productElement.Element(IntegrityChecker.LookupString(213462)).Value.ToString();
								ProductInfo.pd_about_url = productElement.Element(IntegrityChecker.LookupString(213494)).Value.ToString();
								ProductInfo.pd_contact_url = productElement.Element(IntegrityChecker.LookupString(213522)).Value.ToString();
								ProductInfo.pd_demo_url = productElement.Element(IntegrityChecker.LookupString(213554)).Value.ToString();
							}
						}
					}
					catch
					{
					}
				}
				return false;
			}
			string[] valueNames = licenseKey.GetValueNames();
			// Two value names matter: the saved license string written by SaveLicenseKey goes into
			// ConvertedPstPath, and the product XML written by CacheProductXml goes into
			// productXml. Other values are ignored.
			foreach (string valueName in valueNames)
			{
				object value = licenseKey.GetValue(valueName);
				if (valueName == IntegrityChecker.LookupString(213580))
				{
					ConvertedPstPath = value.ToString();
				}
				if (valueName == IntegrityChecker.LookupString(213596))
				{
					productXml = value.ToString();
				}
			}
			try
			{
				// If Decrypt or DecompressBase64 throws, licenseXml keeps the ConvertedPstPath
				// value assigned on this line.
				licenseXml = ConvertedPstPath;
				licenseXml = DecompressBase64(Decrypt(licenseXml));
			}
			catch
			{
			}
			// The same fetch, fallback and cache sequence as the missing-key branch, run only when
			// no product XML was cached.
			if (productXml == "")
			{
				string productUrl2 = IntegrityChecker.LookupString(211398) + LicenseStatus;
				byte[] productData2 = null;
				try
				{
					using (WebClient webClient2 = new WebClient())
					{
						productData2 = webClient2.DownloadData(productUrl2);
					}
				}
				catch
				{
				}
				if (productData2 != null)
				{
					productXml = Encoding.GetEncoding(IntegrityChecker.LookupString(211520)).GetString(productData2);
				}
				else
				{
					productXml = IntegrityChecker.LookupString(211548);
					productXml += IntegrityChecker.LookupString(211646);
					productXml += IntegrityChecker.LookupString(211670);
					productXml += IntegrityChecker.LookupString(211802);
					productXml += IntegrityChecker.LookupString(211874);
					productXml += IntegrityChecker.LookupString(211962);
					productXml += IntegrityChecker.LookupString(212078);
					productXml += IntegrityChecker.LookupString(212140);
					productXml += IntegrityChecker.LookupString(212290);
					productXml += IntegrityChecker.LookupString(212374);
					productXml += IntegrityChecker.LookupString(212470);
					productXml += IntegrityChecker.LookupString(212624);
					productXml += IntegrityChecker.LookupString(212794);
					productXml += IntegrityChecker.LookupString(212956);
					productXml += IntegrityChecker.LookupString(213126);
					productXml += IntegrityChecker.LookupString(213286);
				}
				CacheProductXml(productXml);
			}
			if (productXml != "")
			{
				try
				{
					XDocument productDocument2 = ParseXml(productXml);
					if (productDocument2 != null)
					{
						foreach (XElement productElement2 in productDocument2.Elements(IntegrityChecker.LookupString(213310)))
						{
							ProductInfo.pd_title = productElement2.Element(IntegrityChecker.LookupString(213328)).Value.ToString();
							ProductInfo.pd_version = productElement2.Element(IntegrityChecker.LookupString(213348)).Value.ToString();
							ProductInfo.pd_buyurl = productElement2.Element(IntegrityChecker.LookupString(213372)).Value.ToString();
							ProductInfo.pd_sales = productElement2.Element(IntegrityChecker.LookupString(213394)).Value.ToString();
							ProductInfo.pd_support = productElement2.Element(IntegrityChecker.LookupString(213414)).Value.ToString();
							ProductInfo.pd_helpurl = productElement2.Element(IntegrityChecker.LookupString(213438)).Value.ToString();
							ProductInfo.pd_support_url = productElement2.Element(IntegrityChecker.LookupString(213462)).Value.ToString();
							ProductInfo.pd_about_url = productElement2.Element(IntegrityChecker.LookupString(213494)).Value.ToString();
							ProductInfo.pd_contact_url = productElement2.Element(IntegrityChecker.LookupString(213522)).Value.ToString();
							ProductInfo.pd_demo_url = productElement2.Element(IntegrityChecker.LookupString(213554)).Value.ToString();
						}
					}
				}
				catch
				{
				}
			}
			if (licenseXml != "")
			{
				if (licenseXml != null)
				{
					try
					{
						XDocument licenseDocument = ParseXml(licenseXml);
						if (licenseDocument != null)
						{
							// Unlike product entries, license entries are children of the root; if
							// several match, the last one's fields remain. A missing required
							// element throws to the outer catch and leaves the later fields
							// unchanged.
							foreach (XElement licenseElement in licenseDocument.Root.Elements(IntegrityChecker.LookupString(213622)))
							{
								License.Product = licenseElement.Element(IntegrityChecker.LookupString(213640)).Value.ToString();
								License.Plan = licenseElement.Element(IntegrityChecker.LookupString(213658)).Value.ToString();
								License.email_id = licenseElement.Element(IntegrityChecker.LookupString(213670)).Value.ToString();
								License.machine_id = licenseElement.Element(IntegrityChecker.LookupString(213690)).Value.ToString();
								License.serial_no = licenseElement.Element(IntegrityChecker.LookupString(213714)).Value.ToString();
								License.start_date = licenseElement.Element(IntegrityChecker.LookupString(213736)).Value.ToString();
								License.expire_date = licenseElement.Element(IntegrityChecker.LookupString(213760)).Value.ToString();
								License.STATUS = licenseElement.Element(IntegrityChecker.LookupString(213786)).Value.ToString();
								// Product type and file-support flags have their own try, so a
								// license without them still reaches the signature read. The seven
								// flags are read only when the type equals one looked-up value.
								try
								{
									License.pd_type = licenseElement.Element(IntegrityChecker.LookupString(213802)).Value.ToString();
									if (License.pd_type == IntegrityChecker.LookupString(213820))
									{
										License.fileSupportEDB = licenseElement.Element(IntegrityChecker.LookupString(213836)).Value.ToString();
										License.fileSupportOST = licenseElement.Element(IntegrityChecker.LookupString(213868)).Value.ToString();
										License.fileSupportPST = licenseElement.Element(IntegrityChecker.LookupString(213900)).Value.ToString();
										License.fileSupportNSF = licenseElement.Element(IntegrityChecker.LookupString(213932)).Value.ToString();
										License.fileSupportMBOX = licenseElement.Element(IntegrityChecker.LookupString(213964)).Value.ToString();
										License.fileSupportEML = licenseElement.Element(IntegrityChecker.LookupString(213998)).Value.ToString();
										License.fileSupportMSG = licenseElement.Element(IntegrityChecker.LookupString(214030)).Value.ToString();
									}
								}
								catch
								{
								}
								License.signature = licenseElement.Element(IntegrityChecker.LookupString(214062)).Value.ToString();
							}
						}
					}
					catch
					{
					}
				}
				// Only the status field decides the result; signature, dates and machine id are
				// parsed but not compared here.
				if (License.STATUS == IntegrityChecker.LookupString(214090))
				{
					return true;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// DTDs are prohibited and there is no resolver, so a document declaring a DTD throws
		/// XmlException and no external entity is loaded. Malformed input also throws, and callers
		/// catch it.
		/// </summary>
		private static XDocument ParseXml(string xml)
		{
			XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
			using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
			{
				return XDocument.Load(reader);
			}
		}

		/// <summary>
		/// Hashes the input's Encoding.Default bytes with MD5 and appends each of the 16 hash bytes
		/// in order, formatted with a looked-up format string.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string ComputeMd5Hex(string input)
		{
			MD5 md5 = MD5.Create();
			byte[] hash = md5.ComputeHash(Encoding.Default.GetBytes(input));
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < hash.Length; i++)
			{
				stringBuilder.Append(hash[i].ToString(IntegrityChecker.LookupString(214106)));
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Writes under the value name that CheckLicense reads back into productXml, creating the
		/// key if absent.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CacheProductXml(string productXml)
		{
			string name = LicenseMessage;
			Registry.CurrentUser.CreateSubKey(name).SetValue(IntegrityChecker.LookupString(213596), productXml, RegistryValueKind.String);
		}

		/// <summary>
		/// Writes under the value name that CheckLicense reads into ConvertedPstPath and passes to
		/// Decrypt, so the string must be in the encrypted, base64, compressed form that Decrypt
		/// and DecompressBase64 expect.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveLicenseKey(string licenseKey)
		{
			string name = LicenseMessage;
			Registry.CurrentUser.CreateSubKey(name).SetValue(IntegrityChecker.LookupString(213580), licenseKey, RegistryValueKind.String);
		}

		/// <summary>
		/// Returns false if instance setup, attach or open throws. A failure while loading table
		/// columns is ignored and still yields true.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool OpenDatabase(string databasePath, int pageSize, long databaseSize)
		{
			bool result;
			try
			{
				// Page size is a process-wide ESENT setting; it must be set before Init and must
				// match the database file's page size.
				SystemParameters.DatabasePageSize = pageSize;
				// A fresh GUID gives each call a uniquely named instance, so repeated opens do not
				// collide on the name.
				Instance instance = new Instance(Guid.NewGuid().ToString());
				// With recovery off, no transaction logs are replayed against the attached file.
				instance.Parameters.Recovery = false;
				instance.Parameters.EnableIndexChecking = false;
				instance.Init();
				Session session = new Session(instance);
				// Both objects are stored before the attach, so they are set even when the attach
				// or open below fails.
				StateObject = session;
				ContextObject = instance;
				try
				{
					// The read-only attach leaves the file unmodified; JetOpenDatabase then fills
					// databaseId for later table access.
					Api.JetAttachDatabase(session.JetSesid, databasePath, AttachDatabaseGrbit.ReadOnly);
					Api.JetOpenDatabase(session.JetSesid, databasePath, null, out databaseId, OpenDatabaseGrbit.None);
					sessionId = session.JetSesid;
					try
					{
						LoadTableColumns(sessionId, databaseId, false);
					}
					catch
					{
					}
				}
				catch (Exception)
				{
					return false;
				}
				result = true;
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Terminates the ESENT instance, then closes the database handle, returning true in every
		/// case, including when either call throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CloseDatabase()
		{
			try
			{
				JET_SESID sesid = sessionId;
				Api.JetTerm((Instance)ContextObject);
				Api.JetCloseDatabase(sesid, databaseId, CloseDatabaseGrbit.None);
				return true;
			}
			catch
			{
				return true;
			}
		}
	}
}
