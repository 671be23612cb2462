/*
 * Defines three path operators that each serialize as a one-byte tag, report a name from the
 * resource table and forward themselves to a GeometryVisitor. The line and move operators pass
 * FirstNumber and SecondNumber straight through. The polyline operator also parses a point list
 * from its formula, may scale it and caches it until ResetCache. Cloning builds a new operator
 * bound to the given context and copies the current state into it.
 */
using System;
using IxvoTran.Vsx;

        internal class LineToOperator : GeometryOperator
        {
            internal LineToOperator(GeometryContext root)
                : base(root) { }

            internal override IxvoTran.Vsx.GeometryStorage CloneStorage(GeometryContext a) // Clone
            {
                // The clone is bound to the supplied context rather than this one's, and CopyFrom
                // then brings over the stored values.
                LineToOperator clone = new(a);
                clone.CopyFrom(this);
                return clone;
            }

            internal override string XmlName() // GetTagName
            {
                return ResourceStrings.GetString(29358);
            }

            internal override void WriteTag(System.IO.BinaryWriter w)
            {
                // Each operator writes its own byte (4 here, 5 for move, 6 for polyline), so these
                // values must stay distinct.
                w.Write((byte)4);
            }

            internal override void Visit(IxvoTran.Vsx.GeometryVisitor a)
            {
                a.LineTo(FirstNumber, SecondNumber);
            }
        }

        internal class MoveToOperator : GeometryOperator
        {
            internal MoveToOperator(GeometryContext root)
                : base(root) { }

            internal override IxvoTran.Vsx.GeometryStorage CloneStorage(GeometryContext a) // Clone
            {
                MoveToOperator clone = new(a);
                clone.CopyFrom(this);
                return clone;
            }

            internal override string XmlName() // GetTagName
            {
                return ResourceStrings.GetString(28918);
            }

            internal override void WriteTag(System.IO.BinaryWriter w)
            {
                w.Write((byte)5);
            }

            internal override void Visit(IxvoTran.Vsx.GeometryVisitor a)
            {
                a.MoveTo(FirstNumber, SecondNumber);
            }
        }

        internal class PolylineOperator : GeometryOperator
        {
            internal PolylineOperator(GeometryContext root)
                : base(root) { }

            internal override IxvoTran.Vsx.GeometryStorage CloneStorage(GeometryContext a) // Clone
            {
                PolylineOperator clone = new(a);
                clone.CopyFrom(this);
                return clone;
            }

            internal override string XmlName() // GetTagName
            {
                return ResourceStrings.GetString(28851);
            }

            internal override void WriteTag(System.IO.BinaryWriter w)
            {
                w.Write((byte)6);
            }

            /// <summary>
            /// Points are parsed and scaled once, then cached. ResetCache clears the cache so
            /// the next Visit parses again from the formula.
            /// </summary>
            double[] _points = null;
            /// <summary>
            /// Only the first call, or the first after ResetCache, parses. A failed parse leaves
            /// _points null, so each later Visit tries again.
            /// </summary>
            internal override void Visit(IxvoTran.Vsx.GeometryVisitor v)
            {
                if (_points == null)
                {
                    object raw = ARaw;
                    string expression = string.Empty;
                    if (raw is Formula) // may be Expression object
                    {
                        expression = ((Formula)raw).Expression;
                    }

                    // An empty expression, or a raw value that is not a Formula, returns without
                    // calling the visitor at all.
                    if (string.IsNullOrEmpty(expression))
                    {
                        return;
                    }

                    if (!expression.StartsWith(ResourceStrings.GetString(28801), StringComparison.InvariantCultureIgnoreCase))
                    {
                        return;
                    }

                    // Drops the first nine characters and the final one, then splits on commas.
                    // The first two fields are integer flags and the rest are coordinates, so the
                    // array holds two fewer entries than the fields.
                    string[] parts = expression.Substring(9, expression.Length - 10).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;
                    _points = new double[parts.Length - 2];
                    {
                        double value;
                        for (int index = 0; index < (parts.Length - 2); index++)
                        {
                            if (!Double.TryParse(parts[index + 2], System.Globalization.NumberStyles.Any, culture, out value))
                            {
                                _points = null;
                                return;
                            }

                            _points[index] = value;
                        }
                    }
                    // At least three coordinates are required. Otherwise the cache is cleared and
                    // nothing is drawn.
                    if (_points.Length <= 2)
                    {
                        _points = null;
                        return;
                    }

                    int xRelative;
                    int yRelative;
                    if (!int.TryParse(parts[0], System.Globalization.NumberStyles.Any, culture, out xRelative) || !int.TryParse(parts[1], System.Globalization.NumberStyles.Any, culture, out yRelative))
                    {
                        _points = null;
                        return;
                    }

                    // Scaling happens only when at least one flag is zero. When both are nonzero
                    // the coordinates are used exactly as parsed.
                    if ((xRelative == 0) || (yRelative == 0))
                    {
                        double scaleX = System.Convert.ToDouble(Evaluator.Context.EvaluateIdentifier(ResourceStrings.GetString(28831)), System.Globalization.CultureInfo.InvariantCulture);
                        double scaleY = System.Convert.ToDouble(Evaluator.Context.EvaluateIdentifier(ResourceStrings.GetString(29051)), System.Globalization.CultureInfo.InvariantCulture);
                        // Once scaling applies, a flag of 1 turns off scaling on that axis. Any
                        // other value keeps the evaluated factor.
                        if (xRelative == 1)
                        {
                            scaleX = 1;
                        }

                        if (yRelative == 1)
                        {
                            scaleY = 1;
                        }

                        for (int pointIndex = 0; pointIndex < _points.Length; pointIndex++)
                        {
                            // Even indexes are x and odd indexes are y. For example, fields
                            // "0,1,10,20,30,40" with scaleX 2 give 10,20,30,40 scaled to
                            // 20,20,60,40.
                            if ((pointIndex % 2) == 0)
                            {
                                _points[pointIndex] *= scaleX;
                            }
                            else
                            {
                                _points[pointIndex] *= scaleY;
                            }
                        }
                    }
                }

                // The start point comes from FirstNumber and SecondNumber, and the cached
                // coordinates follow it.
                v.PolylineTo(FirstNumber, SecondNumber, _points);
            }

            internal override void ResetCache() // OnDataChanged
            {
                // Clearing _points forces the next Visit to reparse, which picks up a changed
                // formula or changed scale identifiers.
                base.ResetCache();
                _points = null;
            }
        }
