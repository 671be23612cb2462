/*
 * Bundles the spacing values, lane offsets, key list and rule set that a flow layout reads, with
 * defaults assigned in the constructor. The members are plain get/set pairs with no validation, so
 * negative or zero distances pass through unchanged. The sub-level extension methods in
 * LayoutExtensions write their distance rules into FlowLayoutRules and fall back to
 * VerticalGroupOffset when those rules are absent.
 */
using System.Collections;
using IxvoTran.Layout;

internal class FlowLayoutSettings
{
	private double levelOffset;

	private double horizontalGroupOffset;

	private double verticalGroupOffset;

	private double horizontalNodeDistance;

	private double verticalNodeDistance;

	private ArrayList usedKeys;

	private double minLaneHeight;

	/// <summary>
	/// Rule store that SetSubLevelNegativeDistances and SetSubLevelPositiveDistances add to;
	/// assigning a new object through the setter discards any rules already added.
	/// </summary>
	private FlowLayoutRules flowLayoutRules;

	private double laneDistance;

	private double laneOffsetX;

	private double laneOffsetY;

	private double processOffset;

	private double subLaneOffsetX;

	private double subLaneOffsetY;

	public double MinLaneHight
	{
		get
		{
			return minLaneHeight;
		}
		set
		{
			minLaneHeight = value;
		}
	}

	public double ProcessOffset
	{
		get
		{
			return processOffset;
		}
		set
		{
			processOffset = value;
		}
	}

	public double LaneDistance
	{
		get
		{
			return laneDistance;
		}
		set
		{
			laneDistance = value;
		}
	}

	public FlowLayoutRules FlowLayoutRules
	{
		get
		{
			return flowLayoutRules;
		}
		set
		{
			flowLayoutRules = value;
		}
	}

	public ArrayList UsedKeys
	{
		get
		{
			return usedKeys;
		}
		set
		{
			usedKeys = value;
		}
	}

	public double LevelOffset
	{
		get
		{
			return levelOffset;
		}
		set
		{
			levelOffset = value;
		}
	}

	public double LaneOffsetX
	{
		get
		{
			return laneOffsetX;
		}
		set
		{
			laneOffsetX = value;
		}
	}

	public double LaneOffsetY
	{
		get
		{
			return laneOffsetY;
		}
		set
		{
			laneOffsetY = value;
		}
	}

	/// <summary>
	/// Goes through the _subLaneOffsetY property to the subLaneOffsetY field, so both properties
	/// read and write the same value.
	/// </summary>
	public double SubLaneOffsetY
	{
		get
		{
			return _subLaneOffsetY;
		}
		set
		{
			_subLaneOffsetY = value;
		}
	}

	public double HorizontalGroupOffset
	{
		get
		{
			return horizontalGroupOffset;
		}
		set
		{
			horizontalGroupOffset = value;
		}
	}

	public double VerticalGroupOffset
	{
		get
		{
			return verticalGroupOffset;
		}
		set
		{
			verticalGroupOffset = value;
		}
	}

	public double HorizontalNodeDistance
	{
		get
		{
			return horizontalNodeDistance;
		}
		set
		{
			horizontalNodeDistance = value;
		}
	}

	public double VerticalNodeDistance
	{
		get
		{
			return verticalNodeDistance;
		}
		set
		{
			verticalNodeDistance = value;
		}
	}

	public double _subLaneOffsetX
	{
		get
		{
			return subLaneOffsetX;
		}
		set
		{
			subLaneOffsetX = value;
		}
	}

	public double _subLaneOffsetY
	{
		get
		{
			return subLaneOffsetY;
		}
		set
		{
			subLaneOffsetY = value;
		}
	}

	/// <summary>
	/// VerticalGroupOffset's default of 50 is also what the sub-level default-distance getters
	/// return when no rule is set; subLaneOffsetX and subLaneOffsetY are not assigned here and stay
	/// 0.0.
	/// </summary>
	public FlowLayoutSettings()
	{
		levelOffset = 4.0;
		horizontalGroupOffset = 25.0;
		verticalGroupOffset = 50.0;
		horizontalNodeDistance = 4.0;
		verticalNodeDistance = 4.0;
		laneDistance = 0.0;
		FlowLayoutKeys flowLayoutKeys = new FlowLayoutKeys();
		usedKeys = flowLayoutKeys.AllKeys;
		processOffset = 30.0;
		flowLayoutRules = new FlowLayoutRules();
		minLaneHeight = 0.0;
		laneOffsetX = 0.0;
		laneOffsetY = 0.0;
	}
}
