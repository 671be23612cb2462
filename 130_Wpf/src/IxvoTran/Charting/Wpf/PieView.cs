/*
 * Lays out the text labels of a pie chart so that their rectangles stop overlapping, and links
 * each slice to its label with a straight line. Arrange drives the pipeline. It sorts the labels
 * by angle, pushes crossing labels apart in repeated rounds, moves labels closer to the pie sector
 * by sector, reattaches link end points and finally trims both ends of every link. All steps share
 * state by changing the Label objects in place (Bounds, Link, CrossInfo), and LabelSectorLists
 * groups the labels into 45 degree sectors for the local passes. Labels marked Detached by
 * SetMovdLblProps are never moved by these steps, but they still count as obstacles.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Charting.Wpf
{
	class PieView
	{
		/// <summary>
		/// Shifts each label in the list by the same offset, as the single-label overload does.
		/// </summary>
		public static void SetMovdLblProps(List<Label> Lbls, float dsplX, float dsplY)
		{
			foreach (Label l in Lbls)
			{
				SetMovdLblProps(l, dsplX, dsplY);
			}
		}

		/// <summary>
		/// Moves one label, its ellipse and its link by (dsplX, dsplY) and marks it Detached, so
		/// MoveLbl, BackLbl and the border corrections leave it in place afterwards. The link is
		/// rebuilt from a shifted copy of the ellipse with the old angle and length, so its
		/// geometry follows the new centre.
		/// </summary>
		private static void SetMovdLblProps(Label l, float dsplX, float dsplY)
		{
			l.Detached = true;

			double tempX = l.eInfo.Center.X + dsplX;
			double tempY = l.eInfo.Center.Y + dsplY;
			Point tempCenter = new Point(tempX, tempY);

			EllipseInfo tempEi = new EllipseInfo(l.eInfo.RadiusA, l.eInfo.RadiusB, tempCenter, l.eInfo.Projection, l.eInfo.Rotation);
			Pointer tempLink = new Pointer(l.Link.angle, tempEi, l.Link.length);
			l.Link = tempLink;

			double tempL = l.Bounds.X + dsplX;
			double tempT = l.Bounds.Y + dsplY;
			l.Bounds = new Rect(tempL, tempT, l.Bounds.Width, l.Bounds.Height);
		}

		/// <summary>
		/// Returns, for each label, the top-left corner of its final bounds and its link's point
		/// list. Both lists follow the order of Lbls after the angle sort done here. That sort
		/// reorders the caller's list in place, so index i refers to Lbls[i] on return, not to the
		/// original order. Bounds and Links are also changed in place.
		/// </summary>
		public static void Arrange(List<Label> Lbls, float displ, float Rotation, float lngth, float linkDispl,
			out List<Point> LblPostn, out List<List<Point>> LblLinkPts)
		{
			LblPostn = new List<Point>();
			LblLinkPts = new List<List<Point>>();
			// These starting values are only placeholders, because InitStepMvmnt assigns both out
			// parameters.
			double stepW = 10000;
			double stepH = 10000;

			ArrangeCrossed(Lbls, displ, Rotation);
			// Link end points are recomputed after each placement pass because the later moves
			// read link lengths and end points, and the angle moves change Bounds without touching
			// the link.
			ResetLinks(Lbls);
			InitStepMvmnt(Lbls, out stepH, out stepW);
			ReArrangeEnlarged(Lbls, stepH, stepW, lngth);
			ResetLinks(Lbls);
			ReArrangeEnlarged(Lbls, stepH, stepW, lngth);
			ResetLinks(Lbls);
			// The trim by linkDispl runs last so that the plain ResetLinks, which reattaches end
			// points to the bounds, does not undo the gap it leaves at the label end.
			ResetLinks(Lbls, linkDispl);

			foreach (Label l in Lbls)
			{
				LblPostn.Add(new Point(l.Bounds.X, l.Bounds.Y));
				LblLinkPts.Add(l.Link.GetPoints);
			}
		}
		private static void ArrangeCrossed(List<Label> Lbls, float displ, float Rotation)
		{
			Lbls.Sort(new LabelAngleComparer());
			MoveLbl(Lbls, displ, Rotation);
		}
		private static void ReArrangeEnlarged(List<Label> Lbls, double stepW, double stepH, float lngth)
		{
			// A zero step would keep the shortening loop in BackLbl, which advances by lngth, from
			// ever ending, so it is raised to 0.001.
			if (lngth == 0)
				lngth = lngth + (float)0.001;
			Lbls.Sort(new LabelAngleComparer());
			LabelSectorLists lTc = new LabelSectorLists();
			lTc.FillArrays(Lbls);

			// Visits the eight 45 degree sectors that LabelSectorLists groups labels into: 45, 90, up
			// to 360.
			for (int i = 45; i <= 360; i = i + 45)
			{
				List<Label> ls = new List<Label>();
				ls = lTc.GetList(i);
				InfoCrossed ic = lTc.GetInfoCrossed(i);
				// Only one sector's labels are moved per call, but every label in the full list
				// still counts as an obstacle.
				BackLbl(ls, Lbls, stepW, stepH, lngth);
			}
		}
		/// <summary>
		/// Finds the smallest label height and width; with no labels both stay at 10000.
		/// </summary>
		private static void InitStepMvmnt(List<Label> Lbls, out double stepW, out double stepH)
		{
			stepH = 10000;
			stepW = 10000;
			foreach (Label l in Lbls)
			{
				if (l.Bounds.Height < stepH)
					stepH = l.Bounds.Height;
				if (l.Bounds.Width < stepW)
					stepW = l.Bounds.Width;
			}
		}
		/// <summary>
		/// Handles one sector. Each label with a nonzero back coefficient first tries, in this
		/// order, a straight move toward its link's begin point, a sweep toward the previous
		/// label's angle and a sweep toward the next label's angle, stopping at the first that
		/// finds a free spot. The links are then reset, and a shortening pass tries ever larger
		/// straight distances. With an empty sector both loops do nothing.
		/// </summary>
		private static void BackLbl(List<Label> Lbls_ls, List<Label> Lbls, double stepW, double stepH, float lngth)
		{
			Lbls_ls.Sort(new LabelLinkLengthComparer());
			float lngth_MAX = 1;
			float bckAng = 1;
			if (Lbls_ls.Count != 0)
			{
				Label l = Lbls_ls[0];
				// The list was just sorted with LabelLinkLengthComparer, and its first element gives the
				// upper bound for the shortening loop.
				lngth_MAX = l.Link.length;
			}
			for (int j = 0; j < Lbls_ls.Count; j++)
			{
				Label l = Lbls_ls[j];

				double d = Math.Min(l.Bounds.Height, l.Bounds.Width);

				// TakeBackCoef gives 0 unless its conditions hold, and all three moves return
				// false at once for 0, so only the labels it selects move in this loop.
				double backCoef = TakeBackCoef(l, Lbls_ls.Count, d);
				if (!l.Detached)
				if (!StrghtBack(l, Lbls, backCoef))
					if (!AngleBack(l, Lbls, backCoef, bckAng, lngth))
						AngleFrwrd(l, Lbls, backCoef, bckAng, lngth);
			}

			// The angle moves change only Bounds, so the links are reattached here before their
			// lengths are compared and used.
			ResetLinks(Lbls_ls);
			Lbls_ls.Sort(new LabelLinkLengthComparer(LabelLinkLengthComparer.SortOrder.Descending));

			// Here i is the distance tried from the link's begin point. A label tries StrghtBack
			// only while its link is longer than i, and a successful move sets the length to at
			// most i, so each label stops at the smallest free step. Example: with lngth 5 and a
			// link of 23, and lngth_MAX at least 20, it tries 5, 10, 15 and 20.
			for (float i = lngth; i <= lngth_MAX; i = i + lngth)
			{
				for (int j = 0; j < Lbls_ls.Count; j++)
				{
					Label l = Lbls_ls[j];
					if (!l.Detached)
					if (l.Link.length > i)
						StrghtBack(l, Lbls, i);
				}
			}
		}
		/// <summary>
		/// Tries to place the label backCoef units from its link's begin point, along X or Y as the
		/// label's Md says, and commits only when no other label would overlap. On success the link
		/// end becomes the anchor point or the rectangle corner, whichever is closer to the begin
		/// point, and the length is updated. On failure nothing changes.
		/// </summary>
		private static bool StrghtBack(Label l, List<Label> Lbls, double backCoef)
		{
			if (backCoef == 0)
			{
				return false;
			}
			else
			{
				int ind = Lbls.IndexOf(l);
				// count coordinate movement
				Point bPnt = l.Link.beginPnt;
				// Example: begin (100, 50), Md X, xLp Right and backCoef 2 give the anchor (102,
				// 50); Md Y with yLp Down would give (100, 52).
				Point cnclEP;
				if (l.Md == MoveDrctn.X)
					cnclEP = new Point(bPnt.X + xMoveSign(l) * backCoef, bPnt.Y);
				else
					cnclEP = new Point(bPnt.X, bPnt.Y + yMoveSign(l) * backCoef);

				double L = cnclEP.X;
				double T = cnclEP.Y;
				double L_ = L;
				double T_ = T;

				// correct bound's position

				if (l.Link.endPnt.X < l.eInfo.Center.X)
					L_ = L - l.Bounds.Width;
				// The anchor becomes a corner of the rectangle. A label left of the pie centre
				// extends leftward from it. One above the centre is raised by half its height when
				// moving along X, or by its full height along Y.
				if (l.Link.endPnt.Y < l.eInfo.Center.Y)
					if (l.Md == MoveDrctn.X)
						T_ = T - l.Bounds.Height / 2;
					else
						T_ = T - l.Bounds.Height;

				Rect r_ = new Rect(L_, T_, l.Bounds.Width, l.Bounds.Height);

				// A neighbour counts as a collision only if it intersects and differs in both X
				// and Y; a label sharing either coordinate exactly with the candidate is not
				// counted.
				int count = 0;
				foreach (Label l_ in Lbls)
				{
					if (l_ != l)
					if (r_.IntersectsWith(l_.Bounds))
					if (!(r_.X == l_.Bounds.X))
					if (!(r_.Y == l_.Bounds.Y))
						count++;
				}
				if (count == 0)
				{
					l.Bounds = r_;

					// Both candidate end points are measured from the begin point, so the link
					// ends on the nearer one.
					Point nLP = new Point(L, T);
					Point nBnd = new Point(L_, T_);
					float d_l = CommonMethod.DistanceBetweenPoints(nLP, l.Link.beginPnt);
					float d_b = CommonMethod.DistanceBetweenPoints(nBnd, l.Link.beginPnt);
					if (d_l < d_b)
					{
						l.Link.endPnt = nLP;
						l.Link.length = d_l;
					}
					else
					{
						l.Link.endPnt = nBnd;
						l.Link.length = d_b;
					}
					return true;
				}
				else
					return false;
			}
		}
		/// <summary>
		/// Sweeps the label's angle forward in backAngle steps toward the next label in Lbls,
		/// wrapping from the last label to the first, and places the label at distance length along
		/// each angle. It keeps the first rectangle that meets no other label, and ResetLinks
		/// reattaches the link later. If the next label's angle is not greater, the sweep never
		/// runs and false is returned.
		/// </summary>
		private static bool AngleFrwrd(Label l, List<Label> Lbls, double backCoef, float backAngle, float length)
		{
			if (backCoef == 0)
			{
				return false;
			}
			else
			{
				int ind = Lbls.IndexOf(l);
				int ind_;
				if (ind == Lbls.Count - 1)
					ind_ = 0;
				else
					ind_ = ind + 1;
				Label l_ = Lbls[ind_];
				bool b = false;
				for (double ang = l.Link.angle; ang < l_.Link.angle; ang = ang + backAngle)
				{
					Point ptOrg = CommonMethod.CalcPntEnd(ang, l.eInfo);
					Point ptCncl = CommonMethod.CalcPntEnd(ang, l.eInfo, length);
					double L = ptCncl.X;
					double T = ptCncl.Y;

					// As in StrghtBack, the rectangle is moved left for labels whose link runs
					// leftward, and raised by half its height above the pie centre.
					if (l.Link.endPnt.X < l.Link.beginPnt.X)
						L = L - l.Bounds.Width;
					if (l.Link.endPnt.Y < l.eInfo.Center.Y)
						T = T - l.Bounds.Height / 2;

					Rect r_ = new Rect(L, T, l.Bounds.Width, l.Bounds.Height);

					// Same collision rule as StrghtBack: overlaps with a label that shares the
					// exact X or Y are ignored.
					int count = 0;
					foreach (Label l1 in Lbls)
					{
						if (l1 != l)
						if (r_.IntersectsWith(l1.Bounds))
						if (!(r_.X == l1.Bounds.X))
						if (!(r_.Y == l1.Bounds.Y))
							count++;
					}
					if (count == 0)
					{
						l.Bounds = r_;
						b = true;
						break;
					}
					else
						b = false;
				}
				return b;
			}
		}
		/// <summary>
		/// Mirror of AngleFrwrd: sweeps backward toward the previous label, wrapping from the first
		/// label to the last.
		/// </summary>
		private static bool AngleBack(Label l, List<Label> Lbls, double backCoef, float backAngle, float length)
		{
			if (backCoef == 0)
			{
				return false;
			}
			else
			{
				int ind = Lbls.IndexOf(l);
				int ind_;
				if (ind == 0)
					ind_ = Lbls.Count - 1;
				else
					ind_ = ind - 1;
				Label l_ = Lbls[ind_];
				bool b = false;
				double ang;
				ang= l.Link.angle;
				// For the first label the previous one is the last, so 360 is added to let the
				// sweep cross zero. Example: angle 10, a last label at 350 and step 1 try 370, 369
				// and so on down to 351.
				if (ind==0)
					ang = ang+360;
				for (double ang_ = ang; ang_ > l_.Link.angle; ang_ = ang_ - backAngle)
				{
					Point ptOrg = CommonMethod.CalcPntEnd(ang_, l.eInfo);
					Point ptCncl = CommonMethod.CalcPntEnd(ang_, l.eInfo, length);
					double L = ptCncl.X;
					double T = ptCncl.Y;
					if (l.Link.endPnt.X < l.Link.beginPnt.X)
						L = L - l.Bounds.Width;
					if (l.Link.endPnt.Y < l.eInfo.Center.Y)
						T = T - l.Bounds.Height / 2;

					Rect r_ = new Rect(L, T, l.Bounds.Width, l.Bounds.Height);

					int count = 0;
					foreach (Label l1 in Lbls)
					{
						if (l1 != l)
						if (r_.IntersectsWith(l1.Bounds))
						if (!(r_.X == l1.Bounds.X))
						if (!(r_.Y == l1.Bounds.Y))
							count++;
					}
					if (count == 0)
					{
						l.Bounds = r_;
						b = true;
						break;
					}
					else
						b = false;
				}
				return b;
			}
		}
		/// <summary>
		/// Returns 2 only when the link is at least dim long, the sector holds more than one label
		/// and the label moves along X; every other case gives 0.
		/// </summary>
		private static double TakeBackCoef(Label l, int LblCnt, double dim)
		{
			double backCoef;
			if (l.Link.length >= dim)
				if (LblCnt > 1)
				{
					if (l.Md == MoveDrctn.X)
						backCoef = 2;
					else
						backCoef = 0;
				}
				else
					backCoef = 0;
			else
				backCoef = 0;

			return backCoef;
		}
		/// <summary>
		/// Reattaches each link's end to its label and stores a two-point polyline with the new
		/// length. The end X is the label's left edge when the link points right of the pie centre,
		/// and its right edge otherwise, at the label's vertical middle. If that fails the test
		/// below, the end moves to the begin point's X on the label's bottom edge, and failing
		/// that, on its top edge.
		/// </summary>
		private static void ResetLinks(List<Label> Lbls)
		{
			double endPX = 0, endPY = 0, endPX1 = 0, endPY1 = 0;
			foreach (Label l in Lbls)
			{
				Pointer p = l.Link;

				if (Math.Abs(l.Link.beginPnt.X - l.Bounds.Right) < l.Bounds.Width)
					if (Math.Abs(l.Link.beginPnt.X - l.Bounds.Left) < l.Bounds.Width)
							endPX1 = l.Bounds.X + l.Bounds.Width / 2;
				if (p.endPnt.X > l.eInfo.Center.X)
					endPX1 = l.Bounds.Left;
				else
					endPX1 = l.Bounds.Right;

				if (Math.Abs(l.Link.beginPnt.Y - l.Bounds.Top) < l.Bounds.Height && Math.Abs(l.Link.beginPnt.Y - l.Bounds.Bottom) < l.Bounds.Height)
							endPY1 = l.Bounds.Top + l.Bounds.Height / 2;
						else
						if (l.Link.beginPnt.Y < l.eInfo.Center.Y)
							endPY1 = l.Bounds.Bottom;
						else
							endPY1 = l.Bounds.Top;
				endPY1 = l.Bounds.Top + l.Bounds.Height / 2;

				// p1 and p2 sit 0.1 inside the right side of the box spanned by the begin and end
				// points, at its top and bottom. If either lies in the label, the box overlaps the
				// label. The 0.1 keeps an end point that only touches the label's edge, which
				// Rect.Contains counts as inside, from triggering the fallback.
				Point p1 = new Point(Math.Max(p.beginPnt.X, endPX1) - (float)0.1, Math.Min(p.beginPnt.Y, endPY1) + (float)0.1);
				Point p2 = new Point(Math.Max(p.beginPnt.X, endPX1) - (float)0.1, Math.Max(p.beginPnt.Y, endPY1) - (float)0.1);

				if (!(l.Bounds.Contains(p1)) && !(l.Bounds.Contains(p2)))
				{
					endPX = endPX1;
					endPY = endPY1;
				}
				else
				{
					endPX1 = l.Link.beginPnt.X;
					endPY1 = l.Bounds.Bottom;
					p1 = new Point(Math.Max(p.beginPnt.X, endPX1) - 0.1f, Math.Min(p.beginPnt.Y, endPY1) + 0.1f);
					p2 = new Point(Math.Max(p.beginPnt.X, endPX1) - 0.1f, Math.Max(p.beginPnt.Y, endPY1) - 0.1f);

					if (!(l.Bounds.Contains(p1)) && !(l.Bounds.Contains(p2)))
					{
						endPX = endPX1;
						endPY = endPY1;
					}
					else
					{
						endPX = l.Link.beginPnt.X;
						endPY = l.Bounds.Top;
					}
				}
				l.Link.endPnt = new Point(endPX, endPY);
				List<Point> pts = new List<Point>();
				pts.Add(l.Link.beginPnt);
				pts.Add(l.Link.endPnt);

				l.Link.SetPoints = pts;
				l.Link.length = (float)Math.Sqrt((p.beginPnt.X - p.endPnt.X) * (p.beginPnt.X - p.endPnt.X) + (p.beginPnt.Y - p.endPnt.Y) * (p.beginPnt.Y - p.endPnt.Y));
			}
		}
		/// <summary>
		/// Pulls both ends of every link inward by move, leaving gaps at the slice and at the
		/// label. Links not longer than 2 * move are left alone, so a trimmed link keeps a positive
		/// length. Example: begin (0, 0), end (30, 40), length 50 and move 5 give k1 of 0.1 then
		/// 0.9, so (3, 4) and (27, 36), with a new length of 40.
		/// </summary>
		private static void ResetLinks(List<Label> Lbls, float move)
		{
			foreach (Label l in Lbls)
				if (l.Link.length > 2 * move)
				{
					List<Point> pts = new List<Point>();
					double k1 = move / l.Link.length;

					double dltX = l.Link.endPnt.X - l.Link.beginPnt.X;
					double dltY = l.Link.endPnt.Y - l.Link.beginPnt.Y;
					double bX = k1 * dltX + l.Link.beginPnt.X;
					double bY = k1 * dltY + l.Link.beginPnt.Y;

					k1 = (l.Link.length - move) / l.Link.length;

					double eX = k1 * dltX + l.Link.beginPnt.X;
					double eY = k1 * dltY + l.Link.beginPnt.Y;
					l.Link.beginPnt = new Point(bX, bY);
					l.Link.endPnt = new Point(eX, eY);
					pts.Add(l.Link.beginPnt);
					pts.Add(l.Link.endPnt);
					l.Link.SetPoints = pts;
					l.Link.length = (float)Math.Sqrt((l.Link.beginPnt.X - l.Link.endPnt.X) * (l.Link.beginPnt.X - l.Link.endPnt.X) + (l.Link.beginPnt.Y - l.Link.endPnt.Y) * (l.Link.beginPnt.Y - l.Link.endPnt.Y));
				}
		}
		private static void ResetCrssdLinks(List<Label> Lbls)
		{
			Label l1;
			Label l2;
			List<Point> Pts = new List<Point>();
			for (int i = 0; i < Lbls.Count; i++)
			{
				l2 = Lbls[i];

				for (int j = 0; j < Lbls.Count; j++)
				{
					l1 = Lbls[j];

					if (l1 != l2)
					if (l1.LabelCrssdline(l2.Link))
					{
						if (l1.xLp == LblPos.Right)
						{
							if (l2.Bounds.X > l1.Bounds.X)
								if (l2.Bounds.Y < l1.Bounds.Y)
								{
									Pts.Add(l2.Link.beginPnt);
									Pts.Add(new Point(l1.Bounds.Right + 2, l1.Bounds.Bottom));
									Pts.Add(new Point(l1.Bounds.Right + 2, l2.Bounds.Bottom));
									l2.Link.SetPoints = Pts;
								}
								else
								{
									Pts.Add(l2.Link.beginPnt);
									Pts.Add(new Point(l1.Bounds.Right + 2, l1.Bounds.Top));
									Pts.Add(new Point(l1.Bounds.Right + 2, l2.Bounds.Top));
									l2.Link.SetPoints = Pts;

								}
							else
							{
								if (l2.Bounds.Y < l1.Bounds.Y)
								{
									Pts.Add(l2.Link.beginPnt);
									Pts.Add(new Point(l1.Bounds.Right + 2, l1.Bounds.Bottom));
									Pts.Add(new Point(l2.Bounds.Left, l1.Bounds.Bottom));
									l2.Link.SetPoints = Pts;
								}
								else
								{
									Pts.Add(l2.Link.beginPnt);
									Pts.Add(new Point(l1.Bounds.Right + 2, l1.Bounds.Top));
									Pts.Add(new Point(l2.Bounds.Left, l1.Bounds.Top));
									l2.Link.SetPoints = Pts;
								}
							}
						}
						else
						{
							if (l2.Bounds.X > l1.Bounds.X)
								if (l2.Bounds.Y < l1.Bounds.Y)
								{
									Pts.Add(l2.Link.beginPnt);
									Pts.Add(new Point(l1.Bounds.Right + 2, l1.Bounds.Bottom));
									Pts.Add(new Point(l1.Bounds.Right + 2, l2.Bounds.Bottom));
									l2.Link.SetPoints = Pts;
								}
								else
								{
									Pts.Add(l2.Link.beginPnt);
									Pts.Add(new Point(l1.Bounds.Right + 2, l1.Bounds.Top));
									Pts.Add(new Point(l1.Bounds.Right + 2, l2.Bounds.Top));
									l2.Link.SetPoints = Pts;
								}
							else
							{
								if (l2.Bounds.Y < l1.Bounds.Y)
								{

									Pts.Add(l2.Link.beginPnt);
									Pts.Add(new Point(l1.Bounds.Left + 2, l1.Bounds.Bottom));
									Pts.Add(new Point(l1.Bounds.Left + 2, l2.Bounds.Bottom));
									l2.Link.SetPoints = Pts;
								}
								else
								{
									Pts.Add(l2.Link.beginPnt);
									Pts.Add(new Point(l1.Bounds.Left + 2, l1.Bounds.Top));
									Pts.Add(new Point(l2.Bounds.Left, l2.Bounds.Top));
									l2.Link.SetPoints = Pts;
								}
							}
						}

					}
				}
			}
		}
		/// <summary>
		/// Repeats rounds of pushing overlapping labels apart. ctr advances 0, 1, 3, 4, 5, 7, 8 and
		/// so on, so each round runs BorderCorrection, then a pass over sector neighbours, then a
		/// pass over neighbours on both sides. The loop stops when the both-sides pass moves no
		/// label or once ctr exceeds 100, which bounds it to about 26 rounds.
		/// </summary>
		private static void MoveLbl(List<Label> Lbls, float dspl, float Rotation)
		{
			Label l;
			int mvd;
			int ctr = 0;
			bool b = true;
			LabelSectorLists lTc = new LabelSectorLists();
			lTc.FillArrays(Lbls);
			List<Label> ls = new List<Label>();
			MoveDrctn md = MoveDrctn.Y;
			while (b)
			{
				if (ctr % 4 == 0)
				{
					BorderCorrection(lTc, Rotation);
					ctr++;
				}
				else
				{
					if (ctr % 4 == 1)
						md = MoveDrctn.Y;
					else if (ctr % 4 == 2)
						md = MoveDrctn.X;

					mvd = 0;
					InfoCrossed ic;
					if (ctr % 4 == 1 || ctr % 4 == 2)
					{
						for (int j = 0; j < Lbls.Count; j++)
						{
							l = Lbls[j];
							ls = lTc.GetList(l);
							ic = lTc.GetInfoCrossed(l);
							// The sector list is ordered by angle in the direction that the
							// ellipse rotation's sign gives, and this order decides which labels
							// count as previous or next in IsCrossed.
							if (l.eInfo.Rotation >= 0)
								ls.Sort(new LabelAngleComparer(LabelAngleComparer.SortOrder.Asc));
							else
								ls.Sort(new LabelAngleComparer(LabelAngleComparer.SortOrder.Dsc));
							if(! l.Detached)
							if (IsCrossed(ic, l, ls))
								MoveLable(md, l, dspl);
						}
						ctr++;
						mvd++;
					}
					else
					{
						// This pass always moves along Y and counts real moves in mvd, which
						// decides whether another round runs.
						md = MoveDrctn.Y;
						for (int j = 0; j < Lbls.Count; j++)
						{
							l = Lbls[j];
							ls = lTc.GetList(l);
							if(! l.Detached)
							if (IsCrossedAll(l, Lbls))
							{
								MoveLable(md, l, dspl);
								mvd++;
							}
						}
					}
					ctr++;
					if (mvd == 0 || ctr > 100)
						b = false;
				}
			}
		}

		/// <summary>
		/// Shifts a crossed label by its total overlap with the labels recorded in its CrossInfo
		/// plus dspl, with each axis signed by the label's position. With md Y, a label whose own
		/// Md is Y moves vertically and any other label moves horizontally. With md X it moves
		/// along the axis with the smaller overlap, then measures again and steps back if the
		/// overlap grew. A label with no recorded crossings keeps its bounds.
		/// </summary>
		private static void MoveLable(MoveDrctn md, Label l, float dspl)
		{
			List<Label> ls = TakeCrossedLabel_ls(l);
			double l_Left = l.Bounds.X;
			double l_Top = l.Bounds.Y;
			Rect r;

			if (ls.Count > 0)
			{
				Point p = TakeMovePnt(md, l, ls, dspl);

				if (md == MoveDrctn.Y)
				{
					if (l.Md == md)
						l_Top = l_Top + p.Y;
					else
						l_Left = l_Left + p.X;
				}
				else
					if (Math.Abs(p.Y) < Math.Abs(p.X))
					{
						l_Top = l_Top + p.Y;
						r = new Rect(l_Left, l_Top, l.Bounds.Width, l.Bounds.Height);
						l.Bounds = r;

						Point p1 = TakeMovePnt(md, l, ls, dspl);
						if (Math.Abs(p1.Y) > Math.Abs(p.Y))
							l_Top = l.Bounds.Y - p1.Y;
					}
					else
					{
						l_Left = l_Left + p.X;
						r = new Rect(l_Left, l_Top, l.Bounds.Width, l.Bounds.Height);
						l.Bounds = r;

						Point p2 = TakeMovePnt(md, l, ls, dspl);
						if (Math.Abs(p2.X) > Math.Abs(p.X))
							l_Left = l.Bounds.X - p2.X;
					}
			}
			r = new Rect(l_Left, l_Top, l.Bounds.Width, l.Bounds.Height);
			l.Bounds = r;
		}

		private static List<Label> TakeCrossedLabel_ls(Label l)
		{
			List<Label> ls = new List<Label>();
			// For Both, CrossedNext is appended to the CrossedPrvs list object itself, which is
			// then returned, so the label's stored CrossedPrvs grows too. Any other state returns
			// a new empty list.
			if (l.CrossInfo.CrossedLabels == InfoCrossed.PrevOnly)
				ls = l.CrossInfo.CrossedPrvs;
			else
				if (l.CrossInfo.CrossedLabels == InfoCrossed.NextOnly)
					ls = l.CrossInfo.CrossedNext;
				else
					if (l.CrossInfo.CrossedLabels == InfoCrossed.Both)
					{
						ls = l.CrossInfo.CrossedPrvs;
						ls.AddRange(l.CrossInfo.CrossedNext);
					}

			return ls;
		}

		/// <summary>
		/// Returns sign for x coordinate movement 
		/// </summary>
		private static int xMoveSign(MoveDrctn md, Label l)
		{
			if (md == MoveDrctn.Y)
				return xMoveSign(l);
			else
			{
				if (l.xLp == LblPos.Left)
					return 1;
				else
					return -1;
			}
		}
		/// <summary>
		/// Returns sign for y coordinate movement 
		/// </summary>
		private static int yMoveSign(MoveDrctn md, Label l)
		{
			if (md == MoveDrctn.Y)
				return yMoveSign(l);
			else
			{
				if (l.yLp == LblPos.Up)
					return 1;
				else
					return -1;
			}
		}

		/// <summary>
		/// Returns sign for x coordinate movement 
		/// </summary>
		private static int xMoveSign(Label l)
		{
			// Right gives +1; Left and any other position give -1.
			if (l.xLp == LblPos.Right)
				return 1;
			else
				return -1;
		}
		/// <summary>
		/// Returns sign for y coordinate movement 
		/// </summary>
		private static int yMoveSign(Label l)
		{
			// Down gives +1; Up and any other position give -1.
			if (l.yLp == LblPos.Down)
				return 1;
			else
				return -1;
		}

		/// <summary>
		/// Returns x,y line values for transfer label on insignificant for its place. 
		/// </summary>
		/// <param name="l">Crossed label, which have to be moved</param>
		/// <param name="lblsIn">List of labels which crossed with given label</param>
		/// <returns>x,y line values for transfer</returns>
		private static Point TakeMovePnt(MoveDrctn md, Label l, List<Label> lblsIn, float dspl)
		{
			//Needed for create intersection - rects
			List<Rect> arr = new List<Rect>();
			List<Label> lbls = new List<Label>(); //clone of labels in input list

			lbls.AddRange(lblsIn);

			// The loop pairs l with every input label, then each input label with the ones after
			// it, so every unordered pair is measured. Example: inputs a and b give (l, a), (l, b)
			// and (a, b). Only the copy is emptied, so lblsIn stays intact.
			for (Label l1 = l; lbls.Count > 0; l1 = lbls[0], lbls.RemoveAt(0))
				foreach (Label l2 in lbls)
				{
					Rect r = IntersectSctn(l1, l2);
					arr.Add(r);
				}

			Point innerPnt = MovePnt(arr);
			// dspl is added to both overlap sums before the sign is applied, so the label moves by
			// at least dspl on each axis.
			double x = xMoveSign(l) * (innerPnt.X + dspl);
			double y = yMoveSign(l) * (innerPnt.Y + dspl);

			return new Point(x, y);
		}

		/// <returns>x,y line values for transfer</returns>
		private static Point MovePnt(List<Rect> array)
		{
			double x = 0;
			double y = 0;

			List<Rect> rcts = CommonMethod.Unique(array);
			foreach (Rect r in rcts)
			{
				// Pairs that do not meet give WPF's Rect.Empty, whose width and height are
				// negative infinity; skipping infinite sizes leaves them out of the sums.
				if (!(double.IsInfinity(r.Width)))
					x = x + r.Width;
				if (!(double.IsInfinity(r.Height)))
					y = y + r.Height;
			}

			return new Point(x, y);
		}

		/// <summary>
		/// Records in l.CrossInfo which labels on one side of l overlap in the sorted sector list:
		/// those after it when ic is NextOnly, otherwise those before it, nearest first. The test
		/// is chained, so a candidate is recorded if it overlaps l or any earlier candidate, and it
		/// may be recorded more than once. The result is NextOnly, PrevOnly or NON; Both is never
		/// set here.
		/// </summary>
		private static bool IsCrossed(InfoCrossed ic, Label l, List<Label> lbls)
		{
			int ctrl = lbls.IndexOf(l);

			List<Label> ls = new List<Label>(); //list for filling with labels which will crossed with given lbl
			List<Label> lsr = new List<Label>(); //list for filling with labels which will crossed with given lbl when iterating backward
			// Both lists are cleared first so that results from an earlier round do not linger.
			l.CrossInfo.CrossedNext.Clear();
			l.CrossInfo.CrossedPrvs.Clear();

			if (ic == InfoCrossed.NextOnly)
			{
				for (int i = ctrl + 1; i < lbls.Count; i++)
					ls.Add(lbls[i]);

				Label l1 = l;

				for (; ls.Count > 0; l1 = ls[0], ls.RemoveAt(0))
				{
					foreach (Label lb in ls)
					{
						Label l2 = (Label)lb;

						if (l2.IntersectWithLable(l1))
							l.CrossInfo.CrossedNext.Add(l2);
					}
				}
			}
			else
			{
				for (int i = ctrl - 1; i >= 0; i--)
					lsr.Add(lbls[i]);

				Label l1 = l;

				for (; lsr.Count > 0; l1 = lsr[0], lsr.RemoveAt(0))
				{
					foreach (Label lb in lsr)
					{
						Label l2 = (Label)lb;

						if (l2.IntersectWithLable(l1))
							l.CrossInfo.CrossedPrvs.Add(l2);
					}
				}
			}

			if (l.CrossInfo.CrossedNext.Count > 0)
			{
				l.CrossInfo.CrossedLabels = InfoCrossed.NextOnly;
				return true;
			}
			else
				if ((l.CrossInfo.CrossedPrvs.Count > 0))
				{
					l.CrossInfo.CrossedLabels = InfoCrossed.PrevOnly;
					return true;
				}
				else
				{
					l.CrossInfo.CrossedLabels = InfoCrossed.NON;
					return false;
				}
		}

		/// <summary>
		/// Like IsCrossed, but looks at both sides of l in the full angle-sorted list. On each side
		/// it takes the immediate neighbour, wrapping at the ends, and then further labels with the
		/// same Md while their link angle stays within 45 degrees. If both sides overlap, the state
		/// is Both and CrossedNext is also appended to CrossedPrvs.
		/// </summary>
		private static bool IsCrossedAll(Label l, List<Label> lbls)
		{
			Label l_;
			int ctrl = lbls.IndexOf(l);
			MoveDrctn md = l.Md;
			List<Label> ls = new List<Label>();
			List<Label> lsr = new List<Label>();
			l.CrossInfo.CrossedNext.Clear();
			l.CrossInfo.CrossedPrvs.Clear();


			// The last label always wraps to the first. Any other label adds its next neighbour
			// only when its angle, as CommonMethod.RealAngle returns it from the link angle plus
			// rotation, is below 315.
			if (ctrl == lbls.Count - 1)
				ls.Add(lbls[0]);
			else
				if (CommonMethod.RealAngle(l.Link.angle + l.eInfo.Rotation) < 315)
					ls.Add(lbls[ctrl + 1]);

			for (int i = ctrl + 2; i < lbls.Count; i++)
			{
				l_ = lbls[i];
				// Example: link angles 100 and 146 differ by 46, so the scan stops there and no
				// later label is looked at.
				if (Math.Abs(l.Link.angle - l_.Link.angle) > 45)
				{
					break;
				}
				else
				{
					if (l_.Md == md)
						ls.Add(l_);
				}
			}
			Label l1 = l;

			for (; ls.Count > 0; l1 = ls[0], ls.RemoveAt(0))
			{
				foreach (Label lb in ls)
				{
					Label l2 = (Label)lb;

					if (l2.IntersectWithLable(l1))
						l.CrossInfo.CrossedNext.Add(l2);
				}
			}


			if (ctrl == 0)
				lsr.Add(lbls[lbls.Count - 1]);
			else
				lsr.Add(lbls[ctrl - 1]);

			for (int i = ctrl - 2; i >= 0; i--)
			{
				l_ = lbls[i];
				if (Math.Abs(l.Link.angle - l_.Link.angle) > 45)
				{
					break;
				}
				else
				{
					if (l_.Md == md)
						lsr.Add(l_);
				}
			}

			Label l_1 = l;

			for (; lsr.Count > 0; l_1 = lsr[0], lsr.RemoveAt(0))
			{
				foreach (Label lb in lsr)
				{
					Label l2 = (Label)lb;

					if (l2.IntersectWithLable(l_1))
						l.CrossInfo.CrossedPrvs.Add(l2);
				}
			}

			if ((l.CrossInfo.CrossedPrvs.Count > 0) && (l.CrossInfo.CrossedNext.Count > 0))
			{
				l.CrossInfo.CrossedLabels = InfoCrossed.Both;
				l.CrossInfo.CrossedPrvs.AddRange(l.CrossInfo.CrossedNext);
				return true;
			}
			else if (l.CrossInfo.CrossedNext.Count > 0)
			{
				l.CrossInfo.CrossedLabels = InfoCrossed.NextOnly;
				return true;
			}
			else
			{
				if ((l.CrossInfo.CrossedPrvs.Count > 0))
				{
					l.CrossInfo.CrossedLabels = InfoCrossed.PrevOnly;
					return true;
				}
				else
				{
					l.CrossInfo.CrossedLabels = InfoCrossed.NON;
					return false;
				}
			}
		}

		/// <summary>
		/// When either label is Detached, the moved-pie test is used with the detached label as the
		/// second argument; otherwise the plain bounds intersection is used.
		/// </summary>
		private static Rect IntersectSctn(Label l1, Label l2)
		{
			if (l1.Detached)
				return IntrsctWithMvdLbl(l2, l1);
			else
				if (l2.Detached)
					return IntrsctWithMvdLbl(l1, l2);
				else
					return IntrsctLblBnds(l1, l2);
		}

		/// <summary>
		/// Two labels with identical bounds report a zero rectangle rather than full overlap. Rect
		/// is a value type, so Intersect changes only the local copy. Labels that do not meet give
		/// Rect.Empty, which is returned with infinite size. Labels touching along an edge give a
		/// zero-width or zero-height strip.
		/// </summary>
		private static Rect IntrsctLblBnds(Label l1, Label l2)
		{
			Rect r = l1.Bounds;
			if (r != l2.Bounds)
				r.Intersect(l2.Bounds);
			else
				r = new Rect(0, 0, 0, 0);

			if ((r.Width != 0) || (r.Height != 0))
				return r;
			else
				return new Rect(0, 0, 0, 0);
		}
		/// <summary>
		/// Takes the crossing size as the X and Y span of the points that LblCrssdMvdPie fills in,
		/// placed at the origin, since MovePnt and MoveDown use only Width and Height. A reported
		/// crossing without points falls back to the bounds intersection; no crossing gives a zero
		/// rectangle.
		/// </summary>
		private static Rect IntrsctWithMvdLbl(Label lbl, Label mvdLbl)
		{
			List<Point> pts = new List<Point>();

			double w = 0;
			double h = 0;
			Point p, v;

			Rect r = new Rect(0, 0, 0, 0);

			if (lbl.LblCrssdMvdPie(mvdLbl, pts))
			{
				if (pts.Count > 0)
				{
					pts.Sort(new PointCoordinateComparer(PointCoordinateComparer.SortOrder.AscendingX));
					p = pts[0];
					v = pts[pts.Count - 1];
					w = Math.Abs(p.X - v.X);
					pts.Sort(new PointCoordinateComparer(PointCoordinateComparer.SortOrder.AscendingY));
					p = pts[0];
					v = pts[pts.Count - 1];
					h = Math.Abs(p.Y - v.Y);

					r = new Rect(0, 0, w, h);
				}
				else
					r = IntrsctLblBnds(lbl, mvdLbl);
			}

			return r;
		}

		/// <summary>
		/// Adjusts the labels on both sides of the 90 and 270 degree lines, where labels from
		/// neighbouring sectors pile up. The sector keys are those used by LabelSectorLists.
		/// </summary>
		private static void BorderCorrection(LabelSectorLists lTc, float Rotation)
		{
			LastMoveDown(Order.Right, lTc, 45, 90, Rotation);
			FirstMoveDown(Order.Right, lTc, 90, 135, Rotation);
			LastMoveUp(lTc, 135, 180, Rotation);
			// Here 270 is passed as prvs and 225 as nxt, so the label moved up comes from the 270
			// sector.
			FirstMoveUp(lTc, 270, 225, Rotation);
			FirstMoveDown(Order.Reverse, lTc, 270, 315, Rotation);
			LastMoveDown(Order.Reverse, lTc, 315, 360, Rotation);
		}

		/// <param name="Rotation">shift of fisrt label</param>
		private static void LastMoveDown(Order o, LabelSectorLists lTc, int prvs, int nxt, float Rotation)
		{
			// Both sector lists are sorted by angle, ascending when Rotation is non-negative and
			// descending otherwise, so which label is first or last follows the rotation sign.
			if (Rotation >= 0)
			{
				lTc.GetList(prvs).Sort(new LabelAngleComparer(LabelAngleComparer.SortOrder.Asc));
				lTc.GetList(nxt).Sort(new LabelAngleComparer(LabelAngleComparer.SortOrder.Asc));
			}
			else
			{
				lTc.GetList(prvs).Sort(new LabelAngleComparer(LabelAngleComparer.SortOrder.Dsc));
				lTc.GetList(nxt).Sort(new LabelAngleComparer(LabelAngleComparer.SortOrder.Dsc));
			}

			// With Right, the first label of nxt is pushed down by its overlap with the last label
			// of prvs, plus 2. With Reverse, that last label of prvs is pushed down by its overlap
			// with the first of nxt. The next label on the moving side, if there is one, must not
			// be hit.
			if ((lTc.GetList(prvs).Count != 0) && (lTc.GetList(nxt).Count != 0))
			{
				Label l1 = lTc.GetList(prvs)[lTc.GetList(prvs).Count - 1];
				Label l2 = lTc.GetList(nxt)[0];
				if (!l2.Detached)
				{
					if (o == Order.Right)
					{
						if (lTc.GetList(nxt).Count > 1)
						{
							Label l = lTc.GetList(nxt)[1];
							MoveDown(l1, l2, l);
						}
						else
							MoveDown(l1, l2);
					}
					else               //for o == Reverse
					{
						if (!l1.Detached)
						if (lTc.GetList(prvs).Count > 1)
						{
							Label l = lTc.GetList(prvs)[lTc.GetList(prvs).Count - 2];
							MoveDown(l2, l1, l);
						}
						else
							MoveDown(l2, l1);
					}
				}
			}
		}
		/// <summary>
		/// Moves the first label of prvs up by its overlap with the last label of nxt, plus 2. The
		/// move is refused if the label would then hit the second label of prvs, and it is skipped
		/// if either sector is empty or the label is Detached.
		/// </summary>
		private static void FirstMoveUp(LabelSectorLists lTc, int prvs, int nxt, float Rotation)
		{
			if (Rotation >= 0)
			{
				lTc.GetList(prvs).Sort(new LabelAngleComparer(LabelAngleComparer.SortOrder.Asc));
				lTc.GetList(nxt).Sort(new LabelAngleComparer(LabelAngleComparer.SortOrder.Asc));
			}
			else
			{
				lTc.GetList(prvs).Sort(new LabelAngleComparer(LabelAngleComparer.SortOrder.Dsc));
				lTc.GetList(nxt).Sort(new LabelAngleComparer(LabelAngleComparer.SortOrder.Dsc));
			}

			if ((lTc.GetList(prvs).Count != 0) && (lTc.GetList(nxt).Count != 0))
			{
				Label l1 = lTc.GetList(prvs)[0];
				Label l2 = lTc.GetList(nxt)[lTc.GetList(nxt).Count - 1];
				if (!l1.Detached)
				if (lTc.GetList(prvs).Count > 1)
				{
					Label l = lTc.GetList(prvs)[1];
					MoveUp(l2, l1, l);
				}
				else
					MoveUp(l2, l1);
			}
		}
		/// <summary>
		/// Needs at least two labels in prvs. It moves the last one up by its overlap with the
		/// first label of nxt, unless it would then hit the label before it.
		/// </summary>
		private static void LastMoveUp(LabelSectorLists lTc, int prvs, int nxt, float Rotation)
		{
			if (Rotation >= 0)
			{
				lTc.GetList(prvs).Sort(new LabelAngleComparer(LabelAngleComparer.SortOrder.Asc));
				lTc.GetList(nxt).Sort(new LabelAngleComparer(LabelAngleComparer.SortOrder.Asc));
			}
			else
			{
				lTc.GetList(prvs).Sort(new LabelAngleComparer(LabelAngleComparer.SortOrder.Dsc));
				lTc.GetList(nxt).Sort(new LabelAngleComparer(LabelAngleComparer.SortOrder.Dsc));
			}

			if ((lTc.GetList(prvs).Count > 1) && (lTc.GetList(nxt).Count != 0))
			{
				Label l1 = lTc.GetList(prvs)[lTc.GetList(prvs).Count - 2];
				Label l2 = lTc.GetList(prvs)[lTc.GetList(prvs).Count - 1];
				if (!l2.Detached)
				if (lTc.GetList(nxt).Count > 0)
				{
					Label l = lTc.GetList(nxt)[0];
					MoveUp(l, l2, l1);
				}
			}
		}

		/// <summary>
		/// Moves the last label of prvs down by its overlap with the label before it (Right) or
		/// with the first label of nxt (Reverse), refusing a spot that hits the other of the two.
		/// If that fails, the first label of prvs is moved down by its overlap with the last label
		/// of nxt, kept clear of the second label of prvs.
		/// </summary>
		private static void FirstMoveDown(Order o, LabelSectorLists lTc, int prvs, int nxt, float Rotation)
		{
			if (Rotation >= 0)
			{
				lTc.GetList(prvs).Sort(new LabelAngleComparer(LabelAngleComparer.SortOrder.Asc));
				lTc.GetList(nxt).Sort(new LabelAngleComparer(LabelAngleComparer.SortOrder.Asc));
			}
			else
			{
				lTc.GetList(prvs).Sort(new LabelAngleComparer(LabelAngleComparer.SortOrder.Dsc));
				lTc.GetList(nxt).Sort(new LabelAngleComparer(LabelAngleComparer.SortOrder.Dsc));
			}

			if ((lTc.GetList(prvs).Count > 1) && (lTc.GetList(nxt).Count != 0))
			{
				Label l1 = lTc.GetList(prvs)[lTc.GetList(prvs).Count - 2];
				Label l2 = lTc.GetList(prvs)[lTc.GetList(prvs).Count - 1];
				if (!l2.Detached)
				if (lTc.GetList(nxt).Count > 0)
				{
					Label l = lTc.GetList(nxt)[0];
					bool moved;
					if (o == Order.Right)
						moved = MoveDown(l1, l2, l);
					else
						moved = MoveDown(l, l2, l1);

					if ((lTc.GetList(prvs).Count > 1) && !moved)
					{
						l1 = lTc.GetList(prvs)[0];
						l2 = lTc.GetList(nxt)[lTc.GetList(nxt).Count - 1];

						l = lTc.GetList(prvs)[1];
						if (!l1.Detached)
							MoveDown(l2, l1, l);
					}
				}
			}
		}

		/// <summary>
		/// Pushes l2 down by the height of its overlap with l1, plus 2. No overlap gives Rect.Empty
		/// with infinite height, so nothing moves and false is returned. Example: an overlap 6 high
		/// moves l2 down by 8, and identical bounds give a zero rectangle and a 2-unit move.
		/// </summary>
		private static bool MoveDown(Label l1, Label l2)
		{
			Rect r = IntersectSctn(l1, l2);
			double h = r.Height;
				Rect r1 = new Rect(l2.Bounds.X, l2.Bounds.Y + h + 2, l2.Bounds.Width, l2.Bounds.Height);
				if (!double.IsInfinity(h))
				{
					l2.Bounds = r1;
					return true;
				}
				else return false;
		}
		/// <summary>
		/// Same as the two-label form, but the move is also refused when the new position would
		/// intersect l3.
		/// </summary>
		private static bool MoveDown(Label l1, Label l2, Label l3)
		{
			Rect r = IntersectSctn(l1, l2);
			double h = r.Height;
			Rect r1 = new Rect(l2.Bounds.X, l2.Bounds.Y + h + 2, l2.Bounds.Width, l2.Bounds.Height);
			if (!r1.IntersectsWith(l3.Bounds) && !double.IsInfinity(h))
			{
				l2.Bounds = r1;
				return true;
			}
			else return false;
		}
		/// <summary>
		/// Mirror of MoveDown: l2 goes up by the overlap height plus 2, and does not move when
		/// there is no overlap.
		/// </summary>
		private static bool MoveUp(Label l1, Label l2)
		{
			Rect r = IntersectSctn(l1, l2);
			double h = r.Height;

				Rect r1 = new Rect(l2.Bounds.X, l2.Bounds.Y - h - 2, l2.Bounds.Width, l2.Bounds.Height);
				if (!double.IsInfinity(h))
				{
					l2.Bounds = r1;
					return true;
				}
				else return false;
		}
		/// <summary>
		/// Upward move that also refuses a position intersecting l3.
		/// </summary>
		private static bool MoveUp(Label l1, Label l2, Label l3)
		{
			Rect r = IntersectSctn(l1, l2);
			double h = r.Height;

			Rect r1 = new Rect(l2.Bounds.X, l2.Bounds.Y - h - 2, l2.Bounds.Width, l2.Bounds.Height);
			if (!r1.IntersectsWith(l3.Bounds) && !double.IsInfinity(h))
			{
				l2.Bounds = r1;
				return true;
			}
			else return false;
		}

	}
}
