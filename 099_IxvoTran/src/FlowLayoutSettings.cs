/*
 * Bundles the spacing values, key list and rule object for a flow layout into one mutable settings
 * object. The constructor gives every field a default, so a new instance works without setting any
 * property. Each property is a plain get/set over its field with no checks, so zero or negative
 * values pass through unchanged.
 */
using System.Collections;
using IxvoTran.Layout;
using IxvoTran.Diagramming;
internal class FlowLayoutSettings
{
    float levelOffset;
    float horizontalGroupOffset;
    float verticalGroupOffset;
    float horizontalNodeDistance;
    float verticalNodeDistance;
    /// <summary>
    /// Starts as the AllKeys list of a new FlowLayoutKeys instance. The getter hands out this same
    /// reference, so changes made through it show up for every holder of these settings.
    /// </summary>
    ArrayList usedKeys;

    FlowLayoutRules flowLayoutRules;

    float laneDistance;

    public float LaneDistance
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

    public ArrayList
 UsedKeys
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

    public float
 LevelOffset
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

    public float
 HorizontalGroupOffset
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

    public float
 VerticalGroupOffset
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

    public float
 HorizontalNodeDistance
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

    public float
 VerticalNodeDistance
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
    public FlowLayoutSettings()

    {
        this.levelOffset = 4f;
        this.horizontalGroupOffset = 25f;
        this.verticalGroupOffset = 50f;
        this.horizontalNodeDistance = 4f;
        this.verticalNodeDistance = 4f;
        // Lane distance defaults to zero, unlike the other spacing values, which start at 4, 25 or
        // 50.
        this.laneDistance = 0f;

        FlowLayoutKeys keys = new FlowLayoutKeys();
        this.usedKeys = keys.AllKeys;
        this.flowLayoutRules = new FlowLayoutRules();
    }
}
