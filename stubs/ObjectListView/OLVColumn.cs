// Stand-in for ObjectListView's OLVColumn and ImageGetterDelegate (BrightIdeasSoftware, here namespace BrightIdeasSoftware): a
// ColumnHeader that reads its cell text from the model by AspectName and its row icon through ImageGetter.
using System.Reflection;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object ImageGetterDelegate(object rowObject);

    public class OLVColumn : ColumnHeader
    {
        public string AspectName { get; set; }

        public int ButtonMaxWidth { get; set; }

        public bool FillsFreeSpace { get; set; }

        public bool HeaderCheckBox { get; set; }

        public bool HeaderCheckBoxUpdatesRowCheckBoxes { get; set; }

        public string HeaderImageKey { get; set; }

        public string ImageAspectName { get; set; }

        public ImageGetterDelegate ImageGetter { get; set; }

        public int MaximumWidth { get; set; }

        public string ToolTipText { get; set; }

        // The public property or field named AspectName, as text; "" when there is none.
        internal string GetText(object model)
        {
            if (model == null || string.IsNullOrEmpty(AspectName))
            {
                return "";
            }
            PropertyInfo property = model.GetType().GetProperty(AspectName);
            FieldInfo field = model.GetType().GetField(AspectName);
            object value = property != null ? property.GetValue(model, null) : field?.GetValue(model);
            return value?.ToString() ?? "";
        }
    }
}
