using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain {
	[GeneratedCodeAttribute("LookT4", "1.2")]
	public enum FieldTypeEnum {
		FT_TEXT,
		FT_INT,
		FT_FLOAT_6_DECIMALS,
		FT_STATICTYPE,
		FT_YESNO,
		FT_FLOAT,
		FT_RSRC_COST_QTY,
		FT_START_DATE,
		FT_QTY_RATE,
		FT_END_DATE,
		FT_MONEY,
		FT_QTY,
		FT_PERCENT,
		FT_FLOAT_2_DECIMALS,
		FT_DURATION,
		FT_DATETIME,
		FT_STRING,
		FT_FLOAT_3_DECIMALS,
		FT_VARIANT,
		FT_DATERANGE,
        FT_TIMESHEET_QTY,
        FT_DATE_NO_TIME,
	}
}
