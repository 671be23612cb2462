/*
 * Routes touch pointer events on a diagram view into sessions, each holding the pointers that
 * landed on one target and the controller that handles their gesture. OnPointerDown hit-tests
 * manipulators and items, then joins, cancels or creates a session. OnPointerMove starts a
 * controller once a pointer has moved more than 4 mm, then feeds it updates; when no session
 * tracks the pointer, it picks a hover cursor instead. OnPointerUp lets the controller finish and
 * drops the session. DiagramView must be set before any event arrives, since the diagram, the
 * behavior and every multi-touch flag are read through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using IxvoTran;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Behaviors;
using IxvoTran.Diagramming.Wpf.Controllers;

internal class TouchInputHandler
{
   /// <summary>
   /// Target starts equal to OriginalTarget but can be replaced by the controller's
   /// __n8ffb53b43ff82dcc0853ef60 result, while OriginalTarget keeps the object that was hit-tested
   /// on the first touch.
   /// </summary>
   private class PointerSession
   {
       private PointerController controller;
       private List<PointerInfo> pointers;
       private Manipulator activeManipulator;
       private object target;
       private object originalTarget;

       public PointerSession()
       {
           Pointers = new List<PointerInfo>();
       }

       public PointerInfo FindPointer(int pointerId)
       {
           return Pointers.FirstOrDefault((PointerInfo p) => p.Id == pointerId);
       }

       /// <summary>
       /// A repeated id only refreshes the current positions of the existing entry, so Pointers
       /// never holds the same id twice.
       /// </summary>
       public PointerInfo AddPointer(int pointerId, Point position, Point devicePosition)
       {
           if (this.FindPointer(pointerId) != null)
           {
               return this.UpdatePointer(pointerId, position, devicePosition);
           }
           PointerInfo pointer = new PointerInfo(pointerId, position, devicePosition);
           this.Pointers.Add(pointer);
           return pointer;
       }

       public PointerInfo UpdatePointer(int pointerId, Point position, Point devicePosition)
       {
           PointerInfo pointer = this.FindPointer(pointerId);
           if (pointer == null)
           {
               return null;
           }
           pointer.CurrentPoint = position;
           pointer.CurrentDevicePoint = devicePosition;
           return pointer;
       }

       /// <summary>
       /// The release position is written into the entry before it is removed, so the caller gets
       /// the final point in the returned info; an unknown id gives null.
       /// </summary>
       public PointerInfo RemovePointer(int pointerId, Point position, Point devicePosition)
       {
           PointerInfo pointer = this.FindPointer(pointerId);
           if (pointer == null)
           {
               return null;
           }
           pointer.CurrentPoint = position;
           pointer.CurrentDevicePoint = devicePosition;
           Pointers.Remove(pointer);
           return pointer;
       }

       public PointerController Controller
       {
           get{return controller;}set{controller=value;}
       }

       public List<PointerInfo> Pointers
       {
           get{return pointers;}private set{pointers=value;}
       }

       public Manipulator ActiveManipulator
       {
           get{return activeManipulator;}set{activeManipulator=value;}
       }

       /// <summary>
       /// The projection is lazy, so each enumeration reads Pointers as it is at that moment.
       /// </summary>
       public IEnumerable<int> Ids
       {
           get { return this.Pointers.Select(p => p.Id); }
       }

       public object Target
       {
           get{return target;}set{target=value;}
       }

       public object OriginalTarget
       {
           get{return originalTarget;}set{originalTarget=value;}
       }
   }

   private SinglePointerController tapController;
   private DiagramView diagramView;

   CursorHint currentCursor = CursorHint.DontChange;
   CursorHint hoverCursor = CursorHint.DontChange;
   /// <summary>
   /// Kept in creation order; GetTargetAt and OnPointerDown treat sessions[0] as the one active
   /// session when multi-touch drawing is off.
   /// </summary>
   List<TouchInputHandler.PointerSession> sessions;

   public TouchInputHandler()
   {
       sessions = new List<TouchInputHandler.PointerSession>();
   }

   TouchInputHandler.PointerSession FindSessionByPointerId(int pointerId)
   {
       return sessions.FirstOrDefault(p => p.Ids.Contains(pointerId));
   }

   TouchInputHandler.PointerSession FindSessionByTarget(object target)
   {
       return sessions.FirstOrDefault(p => p.Target == target);
   }

   /// <summary>
   /// Matches only sessions whose Target has since been replaced, so a new touch on that object can
   /// find a gesture already under way.
   /// </summary>
   TouchInputHandler.PointerSession FindSessionByOriginalTarget(object target)
   {
       return sessions.FirstOrDefault(p => p.OriginalTarget == target && p.OriginalTarget != p.Target);
   }

   internal int CountActiveControllers()
   {
       return sessions.Count(p => p.Controller != null);
   }

   internal bool HasActiveControllers()
   {
       // Narrower than CountActiveControllers: the controller must also report true from
       // __n3c3b69692a9c07eee4f1c827.
       return sessions.Any(p => p.Controller != null && p.Controller.__n3c3b69692a9c07eee4f1c827());
   }

   public void OnPointerDown(int pointerId, Point position, Point devicePosition)
   {
       // Manipulators are tested before items; if the applied manipulator does not need mouse
       // messages, the touch is used up here and no session is made.
       Manipulator manipulator = this.Diagram.HitTestManipulators(position);
       if (manipulator != null)
       {
           this.Diagram.EffectiveTouchHitDistance();
           manipulator.Apply(position);
           if (!manipulator.NeedsMouseMessages(position))
           {
               return;
           }
       }

       object target = null;
       if (manipulator != null)
       {
           target = manipulator.Item;
       }
       else
       {
           target = this.GetTargetAt(position);
       }

       TouchInputHandler.PointerSession session;
       if (target != null)
       {
           // A new touch may upgrade to a pinch only on the view with MultiTouchZoom or on a node
           // with MultiTouchModify.
           bool zoom = false;
           if (target == this.DiagramView && this.DiagramView.MultiTouchZoom)
           {
               zoom = true;
           }
           if (target is DiagramNode && DiagramView.MultiTouchModify)
           {
               zoom = true;
           }

           if (zoom)
           {
               session = this.FindSessionByOriginalTarget(target);
               if (session != null)
               {
                   // The earlier gesture is cancelled unless the new touch is late or far away.
                   // For example, with an interval of 300 ms, a touch 200 ms after the first and
                   // close to its start cancels the first controller and restores Target, while
                   // one 400 ms later leaves the drag running. Distance is measured from the first
                   // pointer's start device point.
                   bool cancel = true;
                   PointerInfo pointer = session.Pointers.FirstOrDefault();
                   if (pointer != null)
                   {
                       TimeSpan ts = DateTime.Now - pointer.Timestamp;
                       double dist = Utilities.Distance(pointer.StartDevicePoint, devicePosition);
                       if (ts.TotalMilliseconds > DiagramView.TouchGestureInterval ||
                           dist > DiagramView.TouchGestureDistance)
                       {
                           cancel = false;
                       }
                   }

                   if (cancel &&
                       session.Controller != null)
                   {
                       session.Controller.OnCancel(session.Pointers);
                       session.Controller = null;
                       session.Target = session.OriginalTarget;
                   }
               }
           }

           bool draw = true;
           if (target == this.DiagramView && !this.DiagramView.MultiTouchZoom)
           {
               draw = false;
           }
           if (target is DiagramNode && !DiagramView.MultiTouchModify)
           {
               draw = false;
           }

           // A touch within 6 units of the lone pointer's start point on the same target returns
           // without being recorded.
           session = this.FindSessionByTarget(target);
           if ( session != null &&
               session.Pointers.Count == 1 &&
               Utilities.Distance(position, session.Pointers.First().StartPoint) < 6)
           {
               return;
           }

           // A touch joins an existing session only while it has one pointer and no controller
           // yet, so a third finger, or a finger after dragging began, is ignored.
           if (session != null && draw)
           {
               if (session.Pointers.Count >= 2)
               {
                   return;
               }

               if (session.Controller != null)
               {
                   return;
               }

               session.AddPointer(pointerId, position, devicePosition);
           }
           else if (!this.DiagramView.MultiTouchDraw &&
               sessions.Count > 0)
           {
               // cancel other active drag
               session = sessions[0];
               if (session.Controller != null)
               {
                   session.Controller.OnCancel(session.Pointers);
                   session.Controller = null;
               }
               // With multi-touch drawing off, a touch that finds any session cancels and removes
               // sessions[0], and starts no session of its own.
               sessions.Remove(session);
           }
           else
           {
               // Both targets start equal, so FindSessionByOriginalTarget skips this session until
               // a controller replaces Target.
               session = new TouchInputHandler.PointerSession()
               {
                   Target = target,
                   OriginalTarget = target
               };

               session.AddPointer(pointerId, position, devicePosition);
               sessions.Add(session);
           }
       }
       else
       {
           // A target-less pointer already tracked is ignored; otherwise its session has a null
           // Target, which CreateController passes on as a null PointedItem.
           session = FindSessionByPointerId(pointerId);
           if (session != null)
           {
               return;
           }

           session = new TouchInputHandler.PointerSession();
           session.AddPointer(pointerId, position, devicePosition);
           sessions.Add(session);
       }

       // A manipulator that needs mouse messages gets a controller at once rather than waiting for
       // the drag threshold; the null check covers the branch that added no pointer.
       if (manipulator != null &&
           manipulator.NeedsMouseMessages(position))
       {
           PointerInfo pointer = session.FindPointer(pointerId);
           if (pointer != null)
           {
               bas manip = new bas(this.Diagram, manipulator);
               manip.OnPointerDown(pointer);
               session.Controller = manip;
           }
       }
   }

   public void OnPointerMove(int pointerId, Point position, Point devicePosition)
   {
       TouchInputHandler.PointerSession session = this.FindSessionByPointerId(pointerId);
       if (session != null)
       {
           if (session.Controller == null)
           {
               // The distance is in device pixels and is converted to millimetres. A 3 mm move
               // keeps waiting, while a 5 mm move calls CreateController with dragDistance 5.
               double distance = Utilities.Distance(session.FindPointer(pointerId).StartDevicePoint, devicePosition);
               double physical = GraphicsUnit.Pixel.Convert(distance, GraphicsUnit.Millimeter);

               if (physical > 4)
               {
                   // CreateController may return null, in which case the next move tries again.
                   session.Controller = this.CreateController(session, physical);
               }

               if (session.Controller != null)
               {
                   // The controller receives all pointers of the session at once; a non-null
                   // __n8ffb53b43ff82dcc0853ef60 result becomes the new Target while
                   // OriginalTarget stays.
                   session.Controller.OnPointerDown(session.Pointers);

                   object replace = session.Controller.__n8ffb53b43ff82dcc0853ef60();
                   if (replace != null)
                   {
                       session.Target = replace;
                   }
               }
           }

           // Positions are updated before OnPointerMove, so the controller sees the current
           // points.
           if (session.UpdatePointer(pointerId, position, devicePosition) != null &&
               session.Controller != null)
           {
               session.Controller.OnPointerMove(session.Pointers);

               // While Validate fails, the controller's DisallowCursor is used; once it passes,
               // the last hover cursor comes back.
               if (!session.Controller.Validate())
               {
                   CursorHint cursor = session.Controller.DisallowCursor();
                   if (currentCursor != cursor)
                   {
                       currentCursor = cursor;
                   }
               }
               else
               {
                   if (currentCursor != hoverCursor)
                   {
                       currentCursor = hoverCursor;
                   }
               }

               // When kbe returns true, the controller is cancelled and the whole session is
               // dropped mid-gesture.
               if (session.Controller.kbe())
               {
                   session.Controller.OnCancel(session.Pointers);
                   sessions.Remove(session);
               }
           }

           Diagram.gb();
       }
       else
       {
           // only here if no tracking pointers
           BehaviorBase behavior = this.GetBehavior();
           // Over a manipulator the cursor is Pointer; over an item the behavior chooses, with a
           // handle tested only when the item is selected; over empty space it is Pointer; with no
           // behavior it stays DontChange.
           CursorHint cursor = CursorHint.DontChange;

           if (this.Diagram.HitTestManipulators(position) != null)
           {
               cursor = CursorHint.Pointer;
           }
           else
           {
               if (behavior != null)
               {
                   DiagramItem pointed = this.GetTargetAt(position) as DiagramItem;
                   if(pointed != null)
                   {
                       AdjustmentHandle handle = null;
                       if (pointed.Selected)
                       {
                           handle = pointed.HitTestHandle(position, this.Diagram.EffectiveTouchHitDistance());
                       }

                       InputState info = new InputState()
                       {
                           PointedItem = pointed,
                           PointerPosition = position,
                           PointedHandle = handle
                       };
                       
                       cursor = behavior.SelectMouseCursor(info);
                   }
                   else
                   {
                       cursor = CursorHint.Pointer;
                   }
               }
           }

           // DontChange is never stored, so the last real cursor persists and is the hoverCursor
           // restored after a drag validates again.
           if (currentCursor != cursor)
           {
               if( cursor != CursorHint.DontChange)
               {
                   this.hoverCursor = cursor;
                   currentCursor = cursor;
               }
           }
       }
   }

   public void OnPointerUp(int pointerId, Point position, Point devicePosition)
   {
       this.EndPointer(pointerId, position, devicePosition, true);
   }

   /// <summary>
   /// completed true calls OnPointerUp and false calls OnCancel. The whole session is removed even
   /// if other pointers remain in it, and Diagram.gb runs even when the id is unknown.
   /// </summary>
   void EndPointer(int pointerId, Point position, Point devicePosition, bool completed)
   {
       TouchInputHandler.PointerSession session = this.FindSessionByPointerId(pointerId);
       if (session != null)
       {
           if (completed)
           {
               if (session.Controller != null)
               {
                   session.Controller.OnPointerUp(session.Pointers);
               }
           }
           else
           {
               if (session.Controller != null)
               {
                   session.Controller.OnCancel(session.Pointers);
               }
           }

           PointerInfo info = session.RemovePointer(pointerId, position, devicePosition);
           if (completed)
           {
               // When no controller ever started because the pointer stayed under the threshold,
               // the behavior's kfu receives the release point.
               if (session.Controller == null && this.GetBehavior() != null)
               {
                   this.GetBehavior().kfu(info.CurrentPoint, true);
               }
           }
           session.Controller = null;

           sessions.Remove(session);
       }

       Diagram.gb();
   }

   /// <summary>
   /// Sessions without a controller are dropped without any call.
   /// </summary>
   internal void CancelAll()
   {
       foreach (TouchInputHandler.PointerSession session in sessions)
       {
           if (session.Controller != null)
           {
               session.Controller.OnCancel(session.Pointers);
           }
       }
       sessions.Clear();
   }

   /// <summary>
   /// Two-pointer sessions are tried first; otherwise the behavior picks a controller from an
   /// InputState built around the first pointer. Null is returned when no behavior exists, the
   /// session is null or it holds no pointers.
   /// </summary>
   private PointerController CreateController(TouchInputHandler.PointerSession session, double dragDistance)
   {
       BehaviorBase behavior = this.GetBehavior();
       if (behavior == null)
       {
           return null;
       }

       if (session == null)
       {
           return null;
       }

       List<PointerInfo> pointers = session.Pointers;
       // Two or more pointers give PinchRotateController on a node with MultiTouchModify, or baq
       // on the view with MultiTouchZoom; any other target falls through to single-pointer
       // selection.
       if (pointers.Count > 1)
       {
           DiagramNode dn = session.Target as DiagramNode;
           if (dn != null &&
               DiagramView.MultiTouchModify)
           {
               return new PinchRotateController(Diagram, dn);
           }

           DiagramView dv = session.Target as DiagramView;
           if (dv != null &&
               DiagramView.MultiTouchZoom)
           {
               return new baq(dv);
           }
       }

       if (pointers.Count > 0)
       {
           PointerInfo first = pointers[0];
           InputState info = new InputState();
           info.PointedItem = session.Target as DiagramItem;
           // The start point, not the current one, is used, so handle hits reflect where the drag
           // began.
           info.PointerPosition = first.StartPoint;
           info.PointedHandle = null;
           info.PointedManipulator = session.ActiveManipulator;
           info.PointedLabel = session.Target as ItemLabel;
           info.DragDistance = dragDistance;

           DiagramLink link = info.PointedItem as DiagramLink;
           // Only a selected link or node gets a handle: links through HitTestControlPoint, nodes
           // through HitTestHandle with the touch hit distance.
           if (link != null &&
               link.Selected)
           {
               info.PointedHandle = this.HitTestControlPoint(link.ControlPoints, first.StartPoint);
           }

           DiagramNode node = info.PointedItem as DiagramNode;
           if (node != null &&
               node.Selected)
           {
               double dst = this.Diagram.EffectiveTouchHitDistance();
               info.PointedHandle = node.HitTestHandle(first.StartPoint, dst);
           }


           return behavior.SelectController(info);
       }

       return null;
   }

   public BehaviorBase TouchBehavior
   {
       get { return DiagramView.va(); }
   }

   BehaviorBase GetBehavior()
   {
       return TouchBehavior;
   }

   /// <summary>
   /// With multi-touch drawing off and a session present, every touch resolves to that session's
   /// OriginalTarget, so later touches join it; without a behavior the view itself is the target.
   /// </summary>
   object GetTargetAt(Point position)
   {
       if(!DiagramView.MultiTouchDraw)
       {
           if(sessions.Count > 0)
           {
               return sessions[0].OriginalTarget;
           }
       }

       BehaviorBase touch = this.GetBehavior();
       if(touch == null)
       {
           return DiagramView;
       }

       return touch.__n12abb66b3a1aaaec8ff14193(position);
   }

   AdjustmentHandle HitTestControlPoint(PointCollection points, Point position)
   {
       // A LinkHitDistance of 0 falls back to the line hit-test constant for the diagram's measure
       // unit.
       double hitDistance = this.Diagram.LinkHitDistance;
       if (hitDistance == 0)
       {
           hitDistance = Constants.GetLineHitTest(Diagram.MeasureUnit);
       }

       int nearestIndex = -1;
       double nearestDistance = double.MaxValue;
       for (int i = 0; i < points.Count; i++)
       {
           // DistanceSq is a squared distance, so it is compared to the hit distance squared.
           double distance = Utilities.DistanceSq(points[i], position);
           // The nearest point within range wins; a tie keeps the earlier index. For example, with
           // a hit distance of 3 (9 squared), squared distances 4 and 8 select the point at 4, and
           // a point at 10 never qualifies.
           if (distance < hitDistance * hitDistance &&
               distance < nearestDistance)
           {
               nearestDistance = distance;
               nearestIndex = i;
           }
       }

       if (nearestIndex != -1)
       {
           return new LinkAdjustmentHandle(nearestIndex);
       }

       return null;
   }
    /// <summary>
    /// Only stored here; none of the event handlers read it.
    /// </summary>
    public SinglePointerController TapController
    {
        get{return tapController;}set{tapController=value;}
    }

    public DiagramView DiagramView
    {
        get{return diagramView;}internal set{diagramView=value;}
    }

    /// <summary>
    /// Reads through DiagramView, so it throws if DiagramView has not been assigned.
    /// </summary>
    public Diagram Diagram
    {
        get{return DiagramView.Diagram;}
    }
}
