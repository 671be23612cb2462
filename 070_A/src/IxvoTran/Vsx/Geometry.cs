/*
 * Holds a shape's geometry as an ordered list of path operators plus three display flags: not
 * shown, not filled and no line. Each flag keeps a raw value that may be a Formula, an optional
 * local override and a cached evaluated result. The geometry can be read from current XML, legacy
 * attribute-style XML or a binary stream, and written to XML or binary; local overrides have their
 * own binary pair. Flag getters prefer the override, then the cache, and only evaluate through the
 * owning GeometryContext when the cache is empty. ResetCachedValues forces the next read to
 * evaluate again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace IxvoTran.Vsx
{
    /// <summary>
    /// Defines the visual appearance of IxvoTran.Foundation.Shape object.
    /// </summary>
    public class Geometry
    {
        /// <summary>
        /// Operators in path order; every loader appends in the order items are read, and every
        /// writer emits them in list order.
        /// </summary>
        private List<GeometryOperator> operators;
        /// <summary>
        /// Context shared with every operator created here; flag values are evaluated through it.
        /// </summary>
        private GeometryContext context;

        /// <summary>
        /// Evaluated flag results, null until first read. They stay set until ResetCachedValues, so
        /// a changed underlying value is not seen before that call.
        /// </summary>
        private bool? cachedNoShow;
        private bool? cachedNoFill;
        private bool? cachedNoLine;

        /// <summary>
        /// Local overrides written by the private setters and LoadLocalValues. When set, they win
        /// over the evaluated value, and the cache is never consulted.
        /// </summary>
        private bool? localNoShow;
        private bool? localNoFill;
        private bool? localNoLine;
        /// <summary>
        /// Raw flag values as parsed or read, which may be constants or Formula objects;
        /// GeometryContext.Evaluate turns them into results.
        /// </summary>
        private object noShowValue;
        private object noFillValue;
        private object noLineValue;

        /// <summary>
        /// Initializes a new Geometry instance.
        /// </summary>
        /// <param name="context">Context to which this Geometry belongs.</param>
        internal Geometry(GeometryContext context)
        {
            this.context = context;
            this.Operators = new List<GeometryOperator>();
        }

        /// <summary>
        /// Makes a clone of this geometry.
        /// </summary>
        /// <param name="context">Context the new Geometry will belong to.</param>
        /// <returns>Clone geometry.</returns>
        internal Geometry CopyFor(GeometryContext context)
        {
            // The clone gets operators rebuilt for the new context and the raw flag values. Local
            // overrides and cached results are not carried over, so the clone evaluates its flags
            // afresh.
            var res = new Geometry(context);
            foreach (var op in this.Operators)
                res.Operators.Add((GeometryOperator)op.CloneStorage(context));

            res.noShowValue = ModelUtils.ResolveValue(this.noShowValue);
            res.noFillValue = ModelUtils.ResolveValue(this.noFillValue);
            res.noLineValue = ModelUtils.ResolveValue(this.noLineValue);

            return res;
        }

        internal void LoadXml(XmlElement GeometryElement, XmlNamespaceManager nsmgr)
        {
            // Child nodes are handled in document order. Names that match none of the checks are
            // ignored. A repeated flag node overwrites the earlier one, so the last occurrence
            // wins.
            foreach (XmlNode geometryChild in GeometryElement.ChildNodes)
            {
                GeometryOperator op = null;

                if (geometryChild.Name == ResourceStrings.GetString(29277))
                    op = new MoveToOperator(this.context);

                if (geometryChild.Name == ResourceStrings.GetString(29220))
                    op = new LineToOperator(this.context);

                if (geometryChild.Name == ResourceStrings.GetString(29247))
                    op = new EllipticalArcOperator(this.context);

                if (geometryChild.Name == ResourceStrings.GetString(29433))
                    op = new global::ArcOperator(this.context);

                if(geometryChild.Name == ResourceStrings.GetString(29425))
                    op = new EllipseOperator(this.context);

                if(geometryChild.Name == ResourceStrings.GetString(29385))
                    op = new PolylineOperator(this.context);

                // Only the six operator names above create an operator; the element is parsed
                // before being appended, keeping the list in document order.
                if (op != null)
                {
                    op.ReadValuesFromXml((XmlElement)geometryChild, nsmgr);
                    this.Operators.Add(op);
                }

                if(geometryChild.Name == ResourceStrings.GetString(29380))
                    this.noShowValue = ModelUtils.ParseXmlNode(geometryChild);

                if(geometryChild.Name == ResourceStrings.GetString(29399))
                    this.noFillValue = ModelUtils.ParseXmlNode(geometryChild);

                if(geometryChild.Name == ResourceStrings.GetString(29360))
                    this.noLineValue = ModelUtils.ParseXmlNode(geometryChild);
            }
        }

        internal void SaveXml(XmlElement et)
        {
            // All operators go under one container element, one child element each. The three
            // flags are written after it as siblings in the order show, fill, line.
            var operatorsElement = ModelUtils.AddChildElement(et, ResourceStrings.GetString(29339));
            foreach (var op in this.Operators)
                op.WriteValuesToXml(ModelUtils.AddChildElement(operatorsElement, ResourceStrings.GetString(29545)));

            ModelUtils.WriteXmlValue(et, ResourceStrings.GetString(29563), this.noShowValue);
            ModelUtils.WriteXmlValue(et, ResourceStrings.GetString(29500), this.noFillValue);
            ModelUtils.WriteXmlValue(et, ResourceStrings.GetString(29458), this.noLineValue);

        }

        internal void LoadFromLegacyXml(XmlElement et)
        {
            // The container node is expected to exist, because the result of SelectSingleNode is
            // used without a null check. Every selected node must be an XmlElement for the foreach
            // cast to succeed.
            var geometryOperators = et.SelectSingleNode(ResourceStrings.GetString(29461)).SelectNodes(ResourceStrings.GetString(29667));
            foreach (XmlElement el in geometryOperators)
            {
                // In this format the operator kind comes from an attribute rather than from the
                // element name. An unrecognised kind leaves op null, and that entry is skipped.
                var type = el.GetAttribute(ResourceStrings.GetString(29685));
                GeometryOperator op = null;
                if (type == ResourceStrings.GetString(28706))
                    op = new global::ArcOperator(this.context);
                else if (type == ResourceStrings.GetString(28735))
                    op = new EllipseOperator(this.context);
                else if (type == ResourceStrings.GetString(30317))
                    op = new EllipticalArcOperator(this.context);
                else if (type == ResourceStrings.GetString(30333))
                    op = new LineToOperator(this.context);
                else if (type == ResourceStrings.GetString(30324))
                    op = new MoveToOperator(this.context);
                else if (type == ResourceStrings.GetString(30244))
                    op = new PolylineOperator(this.context);

                if (op != null)
                {
                    op.LoadValuesFromAttributes(el);
                    this.Operators.Add(op);
                }
            }

            // Flags are read after the operators; a flag that is absent is whatever SelectXmlValue
            // yields for a missing path.
            this.noShowValue = ModelUtils.SelectXmlValue(et, ResourceStrings.GetString(30259));
            this.noFillValue = ModelUtils.SelectXmlValue(et, ResourceStrings.GetString(30218));
            this.noLineValue = ModelUtils.SelectXmlValue(et, ResourceStrings.GetString(30221));
        }

        internal void SaveBinary(BinaryWriter bw)
        {
            // Layout: an Int32 count, then each operator's data, then the three flag values in the
            // order show, fill, line. LoadBinary reads them back in exactly this order.
            bw.Write(this.Operators.Count);
            foreach (var op in this.Operators)
                op.WriteBinary(bw);

            ModelUtils.WriteValue(bw, this.noShowValue);
            ModelUtils.WriteValue(bw, this.noFillValue);
            ModelUtils.WriteValue(bw, this.noLineValue);

        }

        internal void LoadBinary(BinaryReader br, int version)
        {
            // The count read here drives the loop. Each operator record begins with a tag byte
            // mapping 1 Arc, 2 Ellipse, 3 EllipticalArc, 4 LineTo, 5 MoveTo and 6 Polyline. The
            // version number is passed through so operators can read older layouts.
            int numOps = br.ReadInt32();
            for (int i = 0; i < numOps; i++)
            {
                GeometryOperator op = null;
                switch (br.ReadByte())
                {
                    case 1:
                        op = new global::ArcOperator(this.context);
                        break;
                    case 2:
                        op = new EllipseOperator(this.context);
                        break;
                    case 3:
                        op = new EllipticalArcOperator(this.context);
                        break;
                    case 4:
                        op = new LineToOperator(this.context);
                        break;
                    case 5:
                        op = new MoveToOperator(this.context);
                        break;
                    case 6:
                        op = new PolylineOperator(this.context);
                        break;
                }

                op.ReadBinary(br, version);
                this.Operators.Add(op);
            }

            this.noShowValue = ModelUtils.ReadValue(br);
            this.noFillValue = ModelUtils.ReadValue(br);
            this.noLineValue = ModelUtils.ReadValue(br);

        }

        internal void SaveLocalValues(BinaryWriter bw)
        {
            // Overrides are stored apart from the main stream; LoadLocalValues must read them in
            // the same show, fill, line order.
            ModelUtils.WriteValue(bw, this.localNoShow);
            ModelUtils.WriteValue(bw, this.localNoFill);
            ModelUtils.WriteValue(bw, this.localNoLine);
        }

        internal void LoadLocalValues(BinaryReader br, int version)
        {
            // Each stored value must be null or a bool for these casts to succeed.
            this.localNoShow = (bool?)ModelUtils.ReadValue(br);
            this.localNoFill = (bool?)ModelUtils.ReadValue(br);
            this.localNoLine = (bool?)ModelUtils.ReadValue(br);
        }

        internal void ResetLocalValues()
        {
            // With the overrides cleared, the getters fall back to the cached or evaluated flag
            // values.
            this.localNoShow = null;
            this.localNoFill = null;
            this.localNoLine = null;
        }

        internal void ResetCachedValues()
        {
            // Clearing the flag caches and each operator's cache makes the next read evaluate
            // again through the context.
            this.cachedNoShow = null;
            this.cachedNoFill = null;
            this.cachedNoLine = null;

            foreach(var op in this.Operators)
                op.ResetCache();

        }

        internal void ReleaseResources()
        {
            // Operators release their values and Formula flags drop their own caches. The
            // cachedNo* fields here are left as they are; ResetCachedValues clears those.
            foreach (var op in this.Operators)
                op.ReleaseValues();

            if(this.noShowValue is Formula)
                ((Formula)this.noShowValue).ResetCache();

            if(this.noFillValue is Formula)
                ((Formula)this.noFillValue).ResetCache();

            if(this.noLineValue is Formula)
                ((Formula)this.noLineValue).ResetCache();
        }

        /// <summary>
        /// Gets the list of elements that make up the geometry.
        /// </summary>
        public List<GeometryOperator> Operators
        {
            get { return this.operators; }
            // The setter is private; callers change the geometry by editing the returned list.
            private set { this.operators = value; }
        }

        /// <summary>
        /// Gets or sets whether the geometry is not shown.
        /// </summary>
        /// <remarks>This allows to define specialised objects like a 
        /// curve that joins others without being shown.</remarks>
        public bool NoShow
        {
            get
            {
                // Priority is override, then cache, then evaluation. A Boolean result is used as
                // is, and other IConvertible values are converted with invariant culture: an Int32
                // of 1 gives true and 0 gives false. Null or a non-convertible result gives false.
                if (this.localNoShow.HasValue)
                    return this.localNoShow.Value;

                if (this.cachedNoShow == null)
                {
                    object value = this.context.Evaluate(this.noShowValue);
                    if (value is Boolean)
                        this.cachedNoShow = (bool)value;
                    else if (value is IConvertible)
                        this.cachedNoShow = ((IConvertible)value).ToBoolean(CultureInfo.InvariantCulture);
                    else this.cachedNoShow = false;
                }
                return this.cachedNoShow.Value;
            }
            // Sets only the override; the cached value remains but is ignored while the override
            // has a value.
            private set { this.localNoShow = value; }
        }

        /// <summary>
        /// Gets or sets whether the shapes does not need to be filled.
        /// </summary>
        public bool NoFill
        {
            get
            {
                // Same resolution as NoShow, applied to the fill value.
                if (this.localNoFill.HasValue)
                    return this.localNoFill.Value;

                if (this.cachedNoFill == null)
                {
                    object value = this.context.Evaluate(this.noFillValue);
                    if (value is Boolean)
                        this.cachedNoFill = (bool)value;
                    else if (value is IConvertible)
                        this.cachedNoFill = ((IConvertible)value).ToBoolean(CultureInfo.InvariantCulture);
                    else this.cachedNoFill = false;
                }

                return this.cachedNoFill.Value;
            }
            // Writes the override, which takes precedence on the next read without any cache
            // reset.
            private set { this.localNoFill = value; }
        }

        /// <summary>
        /// Gets or sets whether the shape's path is not shown.
        /// </summary>
        public bool NoLine
        {
            get
            {
                // Same resolution as NoShow, applied to the line value.
                if (this.localNoLine.HasValue)
                    return this.localNoLine.Value;

                if (this.cachedNoLine == null)
                {
                    object value = this.context.Evaluate(this.noLineValue);
                    if (value is Boolean)
                        this.cachedNoLine = (bool)value;
                    else if (value is IConvertible)
                        this.cachedNoLine = ((IConvertible)value).ToBoolean(CultureInfo.InvariantCulture);
                    else this.cachedNoLine = false;
                }

                return this.cachedNoLine.Value;
            }
            // Writes the override, which takes precedence on the next read without any cache
            // reset.
            private set { this.localNoLine = value; }
        }
    }
}
