using System.Drawing;

namespace braroNix.Properties
{
    // The program's resources: the texts of the open dialog, and blank placeholders for its images.
    internal static class Resources
    {
        internal static string braroNix_BrowseLoadDialog_C__Test_Outlook_General_ost1 = "C:\\Test\\Outlook\\General.ost";
        internal static string braroNix_BrowseLoadDialog_Choose_formate_to_convert_file_to_ = "Choose formate to convert file to:";
        internal static string braroNix_BrowseLoadDialog_DBOX1 = "DBOX";
        internal static string braroNix_BrowseLoadDialog_DBOX_File = "DBOX File";
        internal static string braroNix_BrowseLoadDialog_DBOX_file_for_migrate_ = "DBOX file for migrate:";
        internal static string braroNix_BrowseLoadDialog_Destination_File_for_migrate_ = "Destination File for migrate:";
        internal static string braroNix_BrowseLoadDialog_Destination_folder_path_to_save_EML_file_output = "Destination folder path to save EML file output";
        internal static string braroNix_BrowseLoadDialog_Destination_folder_path_to_save_MBOX_file_output = "Destination folder path to save MBOX file output";
        internal static string braroNix_BrowseLoadDialog_EML = "EML";
        internal static string braroNix_BrowseLoadDialog_Lotus_Notes_NSF_databases_safe_recovery_teltaNex = "Lotus Notes NSF databases safe recovery teltaNex";
        internal static string braroNix_BrowseLoadDialog_MBOX = "MBOX";
        internal static string braroNix_BrowseLoadDialog_MSG = "MSG";
        internal static string braroNix_BrowseLoadDialog_NSF = "NSF";
        internal static string braroNix_BrowseLoadDialog_NSF_File_for_Recovery_or_migrate = "NSF File for Recovery or migrate";
        internal static string braroNix_BrowseLoadDialog_OST = "OST";
        internal static string braroNix_BrowseLoadDialog_OST_File_for_Recovery_or_migrate = "OST File for Recovery or migrate";
        internal static string braroNix_BrowseLoadDialog_PST = "PST";
        internal static string braroNix_BrowseLoadDialog_PST_File_for_Recovery_or_migrate = "PST File for Recovery or migrate";
        internal static string braroNix_BrowseLoadDialog_Temp_Location = "Temp Location";
        internal static string braroNix_BrowseLoadDialog_folder1___folder2___mail_ = "folder1 \\ folder2 \\ mail:";

        internal static Image file
        {
            get { return new Bitmap(16, 16); }
        }

        internal static Image Cancel_32
        {
            get { return new Bitmap(32, 32); }
        }

        internal static Image ExportFileIcon
        {
            get { return new Bitmap(32, 32); }
        }

        internal static Image PST_Add_PDF_32
        {
            get { return new Bitmap(32, 32); }
        }

        internal static Image Stop_Sign1
        {
            get { return new Bitmap(32, 32); }
        }

        internal static Image icon_browse1
        {
            get { return new Bitmap(16, 16); }
        }

        internal static Image pOEu1wPlYF()
        {
            return new Bitmap(16, 16);
        }

        internal static Image W5ZugeqaDU()
        {
            return new Bitmap(16, 16);
        }

        internal static Image Jduu7MXYCI()
        {
            return new Bitmap(16, 16);
        }

        internal static Image NE9uncCBLf()
        {
            return new Bitmap(16, 16);
        }

        internal static Image lGxu5Zsp31()
        {
            return new Bitmap(16, 16);
        }
    }
}
