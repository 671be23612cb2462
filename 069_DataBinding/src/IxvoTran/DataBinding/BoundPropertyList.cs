/*
 * A list of bindings that also carries a data source and data member at runtime. The designer does
 * not serialize either of them, while IdField is serialized and reads or writes the entry whose
 * target member is "Id".
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace IxvoTran.DataBinding
{
    public class BoundPropertyList : List<BoundProperty>
	{
		internal BoundPropertyList()
		{
			_dataSource = null;
			_dataMember = "";
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal object DataSource
		{
			get
			{
				return _dataSource;
			}
			set
			{
				_dataSource = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal string DataMember
		{
			get
			{
				return _dataMember;
			}
			set
			{
				_dataMember = value;
			}
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("")]
        public string IdField
        {
            get
            {
                // Only the first entry whose target is "Id" counts; with none, including an empty
                // list, the result is "".
                foreach (BoundProperty bp in this)
                {
                    if (bp.TargetMember == "Id")
                    {
                        return bp.SourceMember;
                    }
                }
                return "";
            }
            set
            {
                foreach (BoundProperty bp in this)
                {
                    if (bp.TargetMember == "Id")
                    {
                        bp.SourceMember = value;
                        return;
                    }
                }

                // With no "Id" entry yet, setting IdField appends a Value binding for it.
                Add(new BoundProperty(value, "Id", PropertyType.Value));
            }
        }

        private object _dataSource;
		private string _dataMember;
	}
}
