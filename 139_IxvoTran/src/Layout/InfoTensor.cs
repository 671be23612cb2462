/*
 * Splits a sequence of layout items into runs and stores each run as an InfoArray in XInfoTensor
 * or YInfoTensor. Each Fill method walks the input in order and starts a run at the current item.
 * A later item joins while it matches the run's first item, either by the same Y or X within 2·E
 * (Centre variants) or by equal or intersecting bounds. The first item that fails to match starts
 * the next run. Runs hold the items' Rect bounds, not the original objects. TakeCrrntXVctr and
 * TakeCrrntYVctr then find the stored run that contains a given value. Fill calls append to the
 * existing lists and never clear them.
 */
using IxvoTran.Scripting;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Layout {
    internal class InfoTensor {
        
        #region Members
        /// <summary>
        /// Each element is expected to be an InfoArray; the lookup methods cast to it and throw
        /// otherwise.
        /// </summary>
        private List<object> _xInfoTensor;
        private List<object> _yInfoTensor;
        #endregion

        #region Constructors
        public InfoTensor() {
            _xInfoTensor = new List<object>();
            _yInfoTensor = new List<object>();
        }
        #endregion

        #region Properties
        public List<object> XInfoTensor {
            get {
                return _xInfoTensor;
            }
            set {
                _xInfoTensor = value;
            }
        }

        public List<object> YInfoTensor {
            get {
                return _yInfoTensor;
            }
            set {
                _yInfoTensor = value;
            }
        }
        #endregion

        /// <summary>
        /// The outer loop has no increment, so i moves only when an item joins a run. The inner
        /// loop starts at j = i and compares the run's first item with itself, which matches, so
        /// each pass advances by at least one. An item of any unsupported type ends the method at
        /// once: runs already stored stay, and the partial run is dropped.
        /// </summary>
        public void FillCentreYTensor(List<object> array) {
            for (int i = 0; i < array.Count; ) {                
                Rect rectPrev, rectCrrnt;
                object objRectTemp;

                InfoArray crrntTransition = new InfoArray();

                objRectTemp = array[i];

                if (objRectTemp is Rect ||
                    objRectTemp is InfoArray ||
                    objRectTemp is Rect ||
                    objRectTemp is INode) {
                } else
                    return;

                if (objRectTemp is INode)
                    rectPrev = ((INode)objRectTemp).Bounds;
                else if (objRectTemp is InfoArray)
                    rectPrev = ((InfoArray)objRectTemp).Bounds;
                else if (objRectTemp is Rect)
                    rectPrev = (Rect)objRectTemp;
                else if (objRectTemp is Rect)
                    rectPrev = (Rect)objRectTemp;
                else
                    return;

                for (int j = i; j < array.Count; j++) {
                    objRectTemp = array[j];
                    if (objRectTemp is Rect ||
                        objRectTemp is InfoArray ||
                        objRectTemp is Rect ||
                        objRectTemp is INode) {
                    }
                    else
                        return;

                    if (objRectTemp is INode)
                        rectCrrnt = ((INode)objRectTemp).Bounds;
                    else if (objRectTemp is InfoArray)
                        rectCrrnt = ((InfoArray)objRectTemp).Bounds;
                    else if (objRectTemp is Rect)
                        rectCrrnt = (Rect)objRectTemp;
                    else if (objRectTemp is Rect)
                        rectCrrnt = (Rect)objRectTemp;
                    else
                        return;

                    // Every candidate is compared with the run's first item, not with the previous
                    // one. Example with Ys 10, 10.015, 10.03 and 50: 10.015 is within 0.02 of 10
                    // and joins, but 10.03 is 0.03 away. So the runs are [10, 10.015], [10.03] and
                    // [50].
                    if (rectPrev.Y == rectCrrnt.Y || System.Math.Abs(rectPrev.Y - rectCrrnt.Y) <= 2 * Constants.E) {
                        // The run stores the Rect, not the original object, so an INode or
                        // InfoArray is recorded only by its bounds.
                        crrntTransition.InfoArrayList.Add(rectCrrnt);
                        ++i;
                        continue;
                    } else
                        break;
                }
                // Breaking out leaves i on the first non-matching item, which the next outer pass
                // uses to start the new run.
                if (crrntTransition.InfoArrayList.Count != 0)
                    YInfoTensor.Add(crrntTransition);
            }
        }

        /// <summary>
        /// Same run building as FillCentreYTensor, but it compares left edges (X) within 2·E and
        /// stores the runs in XInfoTensor.
        /// </summary>
        public void FillCentreXTensor(List<object> array) {
            for (int i = 0; i < array.Count; ) {                
                Rect rectPrev, rectCrrnt;
                object objRectTemp;

                InfoArray crrntTransition = new InfoArray();

                objRectTemp = array[i];

                if (objRectTemp is Rect ||
                    objRectTemp is InfoArray ||
                    objRectTemp is Rect ||
                    objRectTemp is INode) {
                } else
                    return;

                if (objRectTemp is INode)
                    rectPrev = ((INode)objRectTemp).Bounds;
                else if (objRectTemp is InfoArray)
                    rectPrev = ((InfoArray)objRectTemp).Bounds;
                else if (objRectTemp is Rect)
                    rectPrev = (Rect)objRectTemp;
                else if (objRectTemp is Rect)
                    rectPrev = (Rect)objRectTemp;
                else
                    return;

                for (int j = i; j < array.Count; j++) {
                    objRectTemp = array[j];
                    if (objRectTemp is Rect ||
                        objRectTemp is InfoArray ||
                        objRectTemp is Rect ||
                        objRectTemp is INode) {
                    }
                    else
                        return;

                    if (objRectTemp is INode)
                        rectCrrnt = ((INode)objRectTemp).Bounds;
                    else if (objRectTemp is InfoArray)
                        rectCrrnt = ((InfoArray)objRectTemp).Bounds;
                    else if (objRectTemp is Rect)
                        rectCrrnt = (Rect)objRectTemp;
                    else if (objRectTemp is Rect)
                        rectCrrnt = (Rect)objRectTemp;
                    else
                        return;

                    if (rectPrev.X == rectCrrnt.X || System.Math.Abs(rectPrev.X - rectCrrnt.X) <= 2 * Constants.E) {
                        crrntTransition.InfoArrayList.Add(rectCrrnt);
                        ++i;
                        continue;
                    } else
                        break;
                }
                if (crrntTransition.InfoArrayList.Count != 0)
                    XInfoTensor.Add(crrntTransition);
            }
        }

        /// <summary>
        /// Groups consecutive items that are equal to, or pass Utilities.IntersectsWith against,
        /// the run's first item, and stores the runs in YInfoTensor.
        /// </summary>
        public void FillYTensor(List<object> array) {
            for (int i = 0; i < array.Count; ) {                
                Rect rectPrev, rectCrrnt;
                object objRectTemp;

                InfoArray crrntTransition = new InfoArray();

                objRectTemp = array[i];

                if (objRectTemp is Rect ||
                    objRectTemp is InfoArray ||
                    objRectTemp is Rect ||
                    objRectTemp is INode) {
                } else
                    return;

                if (objRectTemp is INode)
                    rectPrev = ((INode)objRectTemp).Bounds;
                else if (objRectTemp is InfoArray)
                    rectPrev = ((InfoArray)objRectTemp).Bounds;
                else if (objRectTemp is Rect)
                    rectPrev = (Rect)objRectTemp;
                else if (objRectTemp is Rect)
                    rectPrev = (Rect)objRectTemp;
                else
                    return;

                for (int j = i; j < array.Count; j++) {
                    objRectTemp = array[j];
                    if (objRectTemp is Rect ||
                        objRectTemp is InfoArray ||
                        objRectTemp is Rect ||
                        objRectTemp is INode) {
                    }
                    else
                        return;

                    if (objRectTemp is INode)
                        rectCrrnt = ((INode)objRectTemp).Bounds;
                    else if (objRectTemp is InfoArray)
                        rectCrrnt = ((InfoArray)objRectTemp).Bounds;
                    else if (objRectTemp is Rect)
                        rectCrrnt = (Rect)objRectTemp;
                    else if (objRectTemp is Rect)
                        rectCrrnt = (Rect)objRectTemp;

                    else
                        return;

                    // The test is against the first item only. If B overlaps A and C overlaps B
                    // but not A, C does not join A's run and starts a new one.
                    if (rectPrev == rectCrrnt || IxvoTran.Diagramming.Utilities.IntersectsWith(rectPrev, rectCrrnt)) {
                        crrntTransition.InfoArrayList.Add(rectCrrnt);
                        ++i;
                        continue;
                    } else
                        break;
                }
                if (crrntTransition.InfoArrayList.Count != 0)
                    YInfoTensor.Add(crrntTransition);
            }
        }

        /// <summary>
        /// Same overlap grouping as FillYTensor, but the runs go to XInfoTensor.
        /// </summary>
        public void FillXTensor(List<object> array) {
            for (int i = 0; i < array.Count; ) {                
                Rect rectPrev, rectCrrnt;
                object objRectTemp;

                InfoArray crrntTransition = new InfoArray();

                objRectTemp = array[i];

                if (objRectTemp is Rect ||
                    objRectTemp is InfoArray ||
                    objRectTemp is Rect ||
                    objRectTemp is INode) {
                } else
                    return;

                if (objRectTemp is INode)
                    rectPrev = ((INode)objRectTemp).Bounds;
                else if (objRectTemp is InfoArray)
                    rectPrev = ((InfoArray)objRectTemp).Bounds;
                else if (objRectTemp is Rect)
                    rectPrev = (Rect)objRectTemp;
                else if (objRectTemp is Rect)
                    rectPrev = (Rect)objRectTemp;
                else
                    return;

                for (int j = i; j < array.Count; j++) {
                    objRectTemp = array[j];
                    if (objRectTemp is Rect ||
                        objRectTemp is InfoArray ||
                        objRectTemp is Rect ||
                        objRectTemp is INode) {
                    }
                    else
                        return;

                    if (objRectTemp is INode)
                        rectCrrnt = ((INode)objRectTemp).Bounds;
                    else if (objRectTemp is InfoArray)
                        rectCrrnt = ((InfoArray)objRectTemp).Bounds;
                    else if (objRectTemp is Rect)
                        rectCrrnt = (Rect)objRectTemp;
                    else if (objRectTemp is Rect)
                        rectCrrnt = (Rect)objRectTemp;
                    else
                        return;

                    if (rectPrev == rectCrrnt || IxvoTran.Diagramming.Utilities.IntersectsWith(rectPrev, rectCrrnt)) {
                        crrntTransition.InfoArrayList.Add(rectCrrnt);
                        ++i;
                        continue;
                    } else
                        break;
                }
                if (crrntTransition.InfoArrayList.Count != 0)
                    XInfoTensor.Add(crrntTransition);
            }
        }
        /// <summary>
        /// Returns the first X run whose list contains obj. Runs built by the Fill methods hold
        /// only boxed Rects, so a match relies on Rect value equality. When nothing matches, nIa is
        /// a new empty InfoArray, not null.
        /// </summary>
        public bool TakeCrrntXVctr(object obj, out InfoArray nIa) {
            nIa = new InfoArray();
            InfoArray ia;


            for (int i = 0; i < _xInfoTensor.Count; i++) {
                ia = (InfoArray)_xInfoTensor[i];
                if (ia.InfoArrayList.Contains(obj)) {
                    nIa = ia;
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Y counterpart of TakeCrrntXVctr, with the same first-match and empty-result behaviour.
        /// </summary>
        public bool TakeCrrntYVctr(object obj, out InfoArray nIa) {
            nIa = new InfoArray();
            InfoArray ia;


            for (int i = 0; i < _yInfoTensor.Count; i++) {
                ia = (InfoArray)_yInfoTensor[i];
                if (ia.InfoArrayList.Contains(obj)) {
                    nIa = ia;
                    return true;
                }
            }

            return false;
        }
    }
}
