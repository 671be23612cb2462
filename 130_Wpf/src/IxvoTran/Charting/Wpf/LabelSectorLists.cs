/*
 * Sorts labels into eight 45-degree sectors by their rotated link angle, and reports which
 * InfoCrossed value applies to each sector. FillArrays derives each label's angle with
 * CommonMethod.RealAngle from Link.angle and eInfo.Rotation. It maps that angle to a zone key
 * through Zone and appends the label to that zone's list. GetList then returns the live list for a
 * zone or a label. Nothing clears the lists, so a second FillArrays call with the same labels adds
 * them again. GetInfoCrossed alternates NextOnly and PrevOnly from one sector to the next.
 */
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Charting.Wpf
{
    internal class LabelSectorLists
    {

        /// <summary>
        /// There is one list per sector, named by the sector's upper bound in degrees. Lbl_360_ls
        /// also receives every angle that the Zone tests do not match.
        /// </summary>
        private List<Label> Lbl_45_ls;
        private List<Label> Lbl_90_ls;
        private List<Label> Lbl_135_ls;
        private List<Label> Lbl_180_ls;
        private List<Label> Lbl_225_ls;
        private List<Label> Lbl_270_ls;
        private List<Label> Lbl_315_ls;
        private List<Label> Lbl_360_ls;

        public LabelSectorLists()
        {
            Lbl_45_ls = new List<Label>();
            Lbl_90_ls = new List<Label>();
            Lbl_135_ls = new List<Label>();
            Lbl_180_ls = new List<Label>();
            Lbl_225_ls = new List<Label>();
            Lbl_270_ls = new List<Label>();
            Lbl_315_ls = new List<Label>();
            Lbl_360_ls = new List<Label>();
        }

        /// <summary>
        /// Zones 45, 135, 225 and 315 give NextOnly. Zones 90, 180 and 270, and any other number
        /// such as 360 or 100, give PrevOnly.
        /// </summary>
        public InfoCrossed GetInfoCrossed(int zone)
        {
            InfoCrossed ic;
            switch (zone)
            {
                case 45:
                    ic = InfoCrossed.NextOnly;
                    break;
                case 90:
                    ic = InfoCrossed.PrevOnly;
                    break;
                case 135:
                    ic = InfoCrossed.NextOnly;
                    break;
                case 180:
                    ic = InfoCrossed.PrevOnly;
                    break;
                case 225:
                    ic = InfoCrossed.NextOnly;
                    break;
                case 270:
                    ic = InfoCrossed.PrevOnly;
                    break;
                case 315:
                    ic = InfoCrossed.NextOnly;
                    break;

                default:
                    ic = InfoCrossed.PrevOnly;
                    break;
            }
            return ic;
        }

        /// <summary>
        /// Uses the same alternation as the zone overload, but derives the zone from the label's
        /// rotated angle. For example, an angle of 100 falls in zone 135 and yields NextOnly.
        /// </summary>
        public InfoCrossed GetInfoCrossed(Label l)
        {
            double angle = CommonMethod.RealAngle(l.Link.angle, l.eInfo.Rotation);
            InfoCrossed ic;
            switch (Zone( angle))
            {
                case 45:
                    ic = InfoCrossed.NextOnly;
                    break;
                case 90:
                    ic = InfoCrossed.PrevOnly;
                    break;
                case 135:
                    ic = InfoCrossed.NextOnly;
                    break;
                case 180:
                    ic = InfoCrossed.PrevOnly;
                    break;
                case 225:
                    ic = InfoCrossed.NextOnly;
                    break;
                case 270:
                    ic = InfoCrossed.PrevOnly;
                    break;
                case 315:
                    ic = InfoCrossed.NextOnly;
                    break;

                default:
                    ic = InfoCrossed.PrevOnly;
                    break;
            }
            return ic;
        }

        /// <summary>
        /// Appends each label to exactly one sector list and keeps earlier contents. A null list
        /// argument throws when the foreach starts.
        /// </summary>
        public void FillArrays(List<Label> Label_ls)
        {
            double angle;
            int zone;
            foreach (Label l in Label_ls)
            {
                angle = CommonMethod.RealAngle( l.Link.angle, l.eInfo.Rotation);
                zone = Zone(angle);
                AddObject(zone, l);
            }

        }

        /// <summary>
        /// Maps an angle to the upper bound of its band, using half-open intervals: 44.9 gives 45
        /// and 45 gives 90. The last named band runs from 270 to below 316, so 315.5 lands in zone
        /// 315. Values of 316 and above, negative angles and NaN all fall through to 360.
        /// </summary>
        private int Zone(double angle)
        {
            int zone;
            if (0 <= angle && angle < 45)
                zone = 45;
            else
                if (45 <= angle && angle < 90)
                    zone = 90;
                else
                    if (90 <= angle && angle < 135)
                        zone = 135;
                    else
            if (135 <= angle && angle < 180)
                zone = 180;
                        else
                if (180 <= angle && angle < 225)
                    zone = 225;
                else
                    if (225 <= angle && angle < 270)
                        zone = 270;
                        else
                            if (270 <= angle && angle < 316)
                                zone = 315;
                            else
                                zone = 360;
            return zone;
        }

        /// <summary>
        /// Any zone outside the seven named keys goes to Lbl_360_ls, matching GetList's default
        /// branch. The list returned is therefore the one just appended to.
        /// </summary>
        private List<Label> AddObject(int zone, Label l)
        {

            List<Label> ls = new List<Label>();
            switch (zone)
            {
                case 45:
                    Lbl_45_ls.Add(l);
                    break;
                case 90:
                    Lbl_90_ls.Add(l);
                    break;
                case 135:
                    Lbl_135_ls.Add(l);
                    break;
                case 180:
                    Lbl_180_ls.Add(l);
                    break;
                case 225:
                    Lbl_225_ls.Add(l);
                    break;
                case 270:
                    Lbl_270_ls.Add(l);
                    break;
                case 315:
                    Lbl_315_ls.Add(l);
                    break;
                default:
                    Lbl_360_ls.Add(l);
                    break;
            }
            ls = GetList(zone);
            return ls;
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so a caller's changes alter the sector. An
        /// unknown zone such as 0 returns Lbl_360_ls.
        /// </summary>
        public List<Label> GetList(int zone)
        {
            List<Label> ls = new List<Label>();
            switch (zone)
            {
                case 45:
                    ls = Lbl_45_ls;
                    break;
                case 90:
                    ls = Lbl_90_ls;
                    break;
                case 135:
                    ls = Lbl_135_ls;
                    break;
                case 180:
                    ls = Lbl_180_ls;
                    break;
                case 225:
                    ls = Lbl_225_ls;
                    break;
                case 270:
                    ls = Lbl_270_ls;
                    break;
                case 315:
                    ls = Lbl_315_ls;
                    break;
                default:
                    ls = Lbl_360_ls;
                    break;
            }
            return ls;
        }

        /// <summary>
        /// Resolves the zone exactly as FillArrays does, so it finds a label's sector only while
        /// the label's angle and rotation are unchanged since filling.
        /// </summary>
        public List<Label> GetList(Label l)
        {
            double angle = CommonMethod.RealAngle( l.Link.angle, l.eInfo.Rotation);
            int zone = Zone(angle);
            List<Label> ls = new List<Label>();
            switch (zone)
            {
                case 45:
                    ls = Lbl_45_ls;
                    break;
                case 90:
                    ls = Lbl_90_ls;
                    break;
                case 135:
                    ls = Lbl_135_ls;
                    break;
                case 180:
                    ls = Lbl_180_ls;
                    break;
                case 225:
                    ls = Lbl_225_ls;
                    break;
                case 270:
                    ls = Lbl_270_ls;
                    break;
                case 315:
                    ls = Lbl_315_ls;
                    break;
                default:
                    ls = Lbl_360_ls;
                    break;
            }
            return ls;
        }
    }
}
