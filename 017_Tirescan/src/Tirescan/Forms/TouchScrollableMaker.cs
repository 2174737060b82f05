/*
 * Lets a user drag a scrollable control's content with the left button or a finger. It hooks mouse
 * events on the control and on its descendants and turns pointer movement into AutoScrollPosition
 * changes. A press only arms a preview state. Once the pointer has moved 5 pixels or more on an
 * axis, real scrolling starts, and the Click and MouseClick handlers of the control under the
 * pointer are taken out of its Events list through reflection so the drag does not count as a
 * click. Releasing the button ends scrolling and puts those handlers back, and each maker stays in
 * a static list until it is disposed, which also happens when its control is disposed.
 */
using LANNELIO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tirescan.Forms
{
    /// <summary>
    /// The constructor is private, so instances are only made through the static
    /// MakeTouchScrollable overloads, and each one registers itself in instanceList.
    /// </summary>
    public class TouchScrollableMaker : IDisposable
    {
        /* Members concerning the instance management */
        #region

        /// <summary>
        /// Contains all instances of this class
        /// </summary>
        private static List<TouchScrollableMaker> instanceList = new List<TouchScrollableMaker>();

        #endregion

        /// <summary>
        /// The Windows Forms control which should be scrollable via touch.
        /// </summary>
        public ScrollableControl ScrollControl { get; }
        /// <summary>
        /// Indicates whether the scrolling is currently active 
        /// </summary>
        public bool IsScrolling { get; private set; }


        /// <summary>
        /// If <see langword="true"/> the scrolling process can be done via mouse
        /// </summary>
        public bool TouchScrollEnabled { get; set; } = true;


        /// <summary>
        /// Children of these types get no drag handlers and keep their own mouse behaviour.
        /// Matching uses IsAssignableFrom, so subclasses are excluded too. Types passed to the
        /// constructor are appended to this default list rather than replacing it.
        /// </summary>
        public List<Type> ForbiddenControlTypes
        { get; } = new List<Type>() { typeof(ButtonBase), typeof(TextBoxBase), typeof(ComboBox), typeof(AutocompleteTextBox) };

        /// <summary>
        /// Child instances excluded by reference from drag handling. Because AddEventHandler skips
        /// them before recursing, the whole subtree below an excluded child is left unhooked too.
        /// </summary>
        public List<Control> ForbiddenControls
        { get; } = new List<Control>();

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="control">The control which should be scrollable via touch.</param>
        /// <param name="forbiddenControlTypes">Contains all <see cref="Control"/> types that shouldn't be scrollable (e.g. you could add TextBox because you don't want that it is scrollable).</param>
        /// <param name="forbiddenControls">Contains all <see cref="Control"/> instances that shouldn't be scrollable (e.g. you could add a TextBox because you don't want that it is scrollable).</param>
        private TouchScrollableMaker(ScrollableControl control, IEnumerable<Control> forbiddenControls, IEnumerable<Type> forbiddenControlTypes)
        {
            // A null control throws ArgumentNullException before anything is subscribed or
            // registered.
            this.ScrollControl = control ?? throw new ArgumentNullException(nameof(control));

            // Ties the maker's lifetime to the control: disposing the control disposes this maker,
            // which leaves the static list and unhooks every handler.
            ScrollControl.Disposed += ScrollControl_Disposed;

            // Null or empty sequences are ignored, and duplicates are appended as given.
            if (forbiddenControls is not null && forbiddenControls.Any())
            {
                ForbiddenControls.AddRange(forbiddenControls);
            }

            if (forbiddenControlTypes is not null && forbiddenControlTypes.Any())
            {
                ForbiddenControlTypes.AddRange(forbiddenControlTypes);
            }

            // Both forbidden lists must be filled before this call, since AddEventHandler consults
            // them while walking the child tree.
            AddEventHandler(control);

            //Saves the instance of this object.
            instanceList.Add(this);
        }

        /// <summary>
        /// "Makes" a <see cref="ScrollableControl"/> (e.g. a <see cref="Panel"/>) scrollable via touch.
        /// </summary>
        /// <param name="control"></param>
        /// <returns>Returns an instance of <see cref="TouchScrollableMaker"/>.</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static TouchScrollableMaker MakeTouchScrollable(ScrollableControl control)
        {
            return MakeTouchScrollable(control, null, null);
        }

        public static TouchScrollableMaker MakeTouchScrollable(ScrollableControl control, IEnumerable<Type> forbiddenControlTypes)
        {
            return MakeTouchScrollable(control, null, forbiddenControlTypes);
        }

        public static TouchScrollableMaker MakeTouchScrollable(ScrollableControl control, IEnumerable<Control> forbiddenControls)
        {
            return MakeTouchScrollable(control, forbiddenControls, null);
        }

        /// <summary>
        /// All overloads end here, and each call creates and registers a new maker for the control
        /// it is given.
        /// </summary>
        public static TouchScrollableMaker MakeTouchScrollable(ScrollableControl control, IEnumerable<Control> forbiddenControls, IEnumerable<Type> forbiddenControlTypes)
        {
            return new TouchScrollableMaker(control, forbiddenControls, forbiddenControlTypes);
        }
        #endregion

        /// <summary>
        /// Linear search of the static list by reference that returns null when no live maker owns
        /// the control. AddEventHandler and Control_ControlAdded use it to leave scrollable
        /// children that have their own maker alone.
        /// </summary>
        public TouchScrollableMaker GetTouchScrollableMaker(ScrollableControl control)
        {
            return instanceList.FirstOrDefault(i => i.ScrollControl == control);
        }

        private void ScrollControl_Disposed(object sender, EventArgs e)
        {
            this.Dispose();
        }

        /// <summary>
        /// Subscribes the press, move and release handlers plus child add/remove tracking on the
        /// control, then recurses into each child that passes the exclusion checks. As a result, a
        /// drag started on a nested label or panel still scrolls ScrollControl.
        /// </summary>
        private void AddEventHandler(Control control)
        {
            if (control == null)
            {
                return;
            }

            control.MouseDown += Control_MouseDown;
            control.MouseUp += Control_MouseUp;
            control.MouseMove += Control_MouseMove;
            control.ControlAdded += Control_ControlAdded;
            control.ControlRemoved += Control_ControlRemoved;

            foreach (Control childControl in control.Controls)
            {
                if (ForbiddenControls.Contains(childControl))
                {
                    continue;
                }

                if(ForbiddenControlTypes.Any(c => c != null && c.IsAssignableFrom(childControl.GetType())))
                {
                    continue;
                }

                // A scrollable child for which CanScroll() reports true, or which already has its
                // own maker, is not hooked, so a drag inside it does not also move the outer
                // control.
                if (childControl is ScrollableControl scrollableControl
                    && (scrollableControl.CanScroll() || GetTouchScrollableMaker(scrollableControl) != null))
                {
                    continue;
                }
                AddEventHandler(childControl);
            }

        }

        /// <summary>
        /// Unhooks the removed control and all of its descendants; unsubscribing a handler that was
        /// never added has no effect.
        /// </summary>
        private void Control_ControlRemoved(object sender, ControlEventArgs e)
        {
            RemoveEventHandler(e.Control);
        }

        /// <summary>
        /// Applies the same exclusion checks as AddEventHandler to a control added at run time, so
        /// new children become drag surfaces too.
        /// </summary>
        private void Control_ControlAdded(object sender, ControlEventArgs e)
        {
            Control addedControl = e.Control;
            if (addedControl == null || ForbiddenControls.Contains(addedControl)
                || ForbiddenControlTypes.Any(c => c != null && c.IsAssignableFrom(addedControl.GetType()))
                || (addedControl is ScrollableControl scrollableControl
                    && (scrollableControl.CanScroll() || GetTouchScrollableMaker(scrollableControl) != null)))
            {
                return;
            }
            AddEventHandler(addedControl);
        }

        /// <summary>
        /// Mirror of AddEventHandler, except that it walks every descendant without any exclusion
        /// checks.
        /// </summary>
        private void RemoveEventHandler(Control control)
        {
            if (control == null)
            {
                return;
            }

            control.MouseDown -= Control_MouseDown;
            control.MouseUp -= Control_MouseUp;
            control.MouseMove -= Control_MouseMove;
            control.ControlAdded -= Control_ControlAdded;
            control.ControlRemoved -= Control_ControlRemoved;

            foreach (Control childControl in control.Controls)
            {
                RemoveEventHandler(childControl);
            }
        }

        /* Touch scroller functionality */
        Point mouseDownPoint;
        /// <summary>
        /// Acts only while a press is armed or a drag is running, and measures each delta from the
        /// last handled point rather than the original press.
        /// </summary>
        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsScrolling || isPreviewScrolling)
            {
                //Only the left mouse button can be used for scrolling.
                if (TouchScrollEnabled && e.Button == MouseButtons.Left)
                {
                    // Cursor.Position is in screen coordinates, so deltas stay consistent
                    // whichever hooked child raised the event; e.Location would be relative to
                    // that child.
                    Point currentPoint1 = Cursor.Position;
                    Point mouseMove = new Point(currentPoint1.X - mouseDownPoint.X,
                        currentPoint1.Y - mouseDownPoint.Y);

                    if (mouseMove.IsEmpty)
                    {
                        return;
                    }

                    // In the preview state a move counts only once it reaches 5 pixels on at least
                    // one axis. For example, a delta of (3, 4) is ignored and the press point is
                    // kept, while (5, 0) starts the drag.
                    if (isPreviewScrolling)
                    {
                        // Checks if the move has a big enough distance. Otherwise the controls will scroll through the events very small move calls of the mouse.
                        if (Math.Abs(mouseMove.X) < 5 && Math.Abs(mouseMove.Y) < 5)
                        {
                            return;
                        }
                        isPreviewScrolling = false;
                        IsScrolling = true;

                        // Takes the Click and MouseClick handlers off the control that raised the
                        // move, so releasing the button over it after the drag does not run them.
                        DeactivateClickEvents(sender as Control);
                    }


                    // Advancing the reference point makes each move apply only the distance
                    // travelled since the previous handled move.
                    mouseDownPoint = currentPoint1;
                    Point scrollPos = ScrollControl.AutoScrollPosition;

                    // The getter reports negative offsets while the setter takes positive ones,
                    // hence Math.Abs, and subtracting the delta moves the content with the
                    // pointer. For example, a position of (0, -100) with a drag of 10 pixels
                    // downward gives a new position of (0, 90).
                    ScrollControl.AutoScrollPosition = new Point(Math.Abs(scrollPos.X) - mouseMove.X, Math.Abs(scrollPos.Y) - mouseMove.Y);
                }
            }
        }

        /// <summary>
        /// Arms preview scrolling instead of scrolling at once, so a plain click without movement
        /// still reaches the control's handlers.
        /// </summary>
        private void Control_MouseDown(object sender, MouseEventArgs e)
        {
            //Only the left mouse button can be used for scrolling.
            if (TouchScrollEnabled && e.Button == MouseButtons.Left)
            {
                isPreviewScrolling = true;
                mouseDownPoint = Cursor.Position;
            }
        }

        private void Control_MouseUp(object sender, MouseEventArgs e)
        {
            EndScrolling();
        }

        /// <summary>
        /// Ends a drag or an armed press and restores any removed click handlers. It does nothing
        /// when neither state is set, so repeated calls change nothing.
        /// </summary>
        public void EndScrolling()
        {
            if (IsScrolling || isPreviewScrolling)
            {
                IsScrolling = false;
                isPreviewScrolling = false;

                ReactivateClickEvents();
            }
        }

        #region Remove/Restore Click Events

        /// <summary>
        /// Click and MouseClick entries removed during the current drag, kept until
        /// ReactivateClickEvents adds them back.
        /// </summary>
        private List<EventHandlersEntry> removedClickEventHandlers = new List<EventHandlersEntry>();
        /// <summary>
        /// Guards removedClickEventHandlers while handlers are being removed or restored.
        /// </summary>
        object lock_EventHandler = new object();
        private void DeactivateClickEvents(Control control)
        {
            if (control == null)
            {
                return;
            }

            try
            {
                lock (lock_EventHandler)
                {
                    // Either lookup returns null when the control has no such handlers or a
                    // reflected member is not found; nothing is removed for that event in that
                    // case.
                    EventHandlersEntry eventHandlerEntry = GetClickEventHandlers(control);
                    if (eventHandlerEntry != null)
                    {
                        eventHandlerEntry.RemoveEvents();
                        removedClickEventHandlers.Add(eventHandlerEntry);
                    }

                    EventHandlersEntry mouseEventHandlerEntry = GetMouseClickEventHandlers(control);
                    if (mouseEventHandlerEntry != null)
                    {
                        mouseEventHandlerEntry.RemoveEvents();
                        removedClickEventHandlers.Add(mouseEventHandlerEntry);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged rather than thrown, so the drag continues with whatever
                // click handlers are still in place.
                Logger.Log(ex, "Error while deactivating click events.", ELogType.Error);
            }

        }

        private void ReactivateClickEvents()
        {
            lock (lock_EventHandler)
            {
                try
                {
                    foreach (EventHandlersEntry handlerEntry in removedClickEventHandlers)
                    {
                        handlerEntry.AddEvents();
                    }

                    // The list is cleared only after every entry has been re-added; if an
                    // AddEvents call throws, the remaining entries stay in the list.
                    removedClickEventHandlers.Clear();
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "Error while reactivating click events.", ELogType.Error);
                }
            }
        }

        /// <summary>
        /// Names of non-public static fields of Control whose values serve as the keys for the
        /// Click and MouseClick entries in a component's Events list.
        /// </summary>
        private const string CLICK_EVENT_VAR_NAME = "s_clickEvent";
        private const string MOUSE_CLICK_EVENT_VAR_NAME = "s_mouseClickEvent";

        private EventHandlersEntry GetClickEventHandlers(Control control)
        {
            var clickEventField = typeof(Control).GetField(CLICK_EVENT_VAR_NAME, BindingFlags.Static | BindingFlags.NonPublic);
            return GetEventHandlers(control, clickEventField);
        }

        private EventHandlersEntry GetMouseClickEventHandlers(Control control)
        {
            var clickEventField = typeof(Control).GetField(MOUSE_CLICK_EVENT_VAR_NAME, BindingFlags.Static | BindingFlags.NonPublic);
            return GetEventHandlers(control, clickEventField);
        }

        /// <summary>
        /// Reads the non-public Component.Events list of the control through reflection, looks up
        /// the delegate stored under the key held in eventField, and wraps key, delegate and list
        /// together so the handlers can later be removed and re-added. It returns null at each step
        /// that finds nothing.
        /// </summary>
        private EventHandlersEntry GetEventHandlers(Control control, FieldInfo eventField)
        {
            if (eventField == null)
            {
                return null;
            }
            var eventHandlerList = typeof(Component).GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(control, null) as EventHandlerList;
            if (eventHandlerList == null)
            {
                return null;
            }

            object eventValue = eventField.GetValue(null);

            if (eventValue == null)
            {
                return null;
            }

            // The stored delegate is the combined multicast of every handler subscribed to that
            // event on this control.
            Delegate eventHandler = eventHandlerList[eventValue];

            if (eventHandler == null)
            {
                return null;
            }

            return new EventHandlersEntry(eventValue, eventHandler, eventHandlerList);
        }

        #endregion

        private bool isDisposed = false;
        private bool isPreviewScrolling = false;

        /// <summary>
        /// The isDisposed flag makes a second call return at once.
        /// </summary>
        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;

            instanceList.Remove(this);

            // EndScrolling runs before unhooking so that click handlers taken off during a drag
            // are restored.
            EndScrolling();
            // Unhooks from the root control down through all of its descendants.
            RemoveEventHandler(ScrollControl);
        }
    }

    #region Helpers/Extensions

    /// <summary>
    /// Just a class which holds some information about the Events of a <see cref="Control"/>.
    /// </summary>
    class EventHandlersEntry
    {
        public object Key { get; }
        public Delegate Delegate { get; }
        public EventHandlerList EventHandlerList { get; }

        public EventHandlersEntry(object key, Delegate @delegate, EventHandlerList eventHandlerList)
        {
            Key = key;
            Delegate = @delegate;
            EventHandlerList = eventHandlerList;
        }

        /// <summary>
        /// Re-adds the stored combined delegate under its key, and RemoveEvents takes that same
        /// delegate out again, so the two calls undo each other.
        /// </summary>
        public void AddEvents()
        {
            if (EventHandlerList != null)
                EventHandlerList.AddHandler(Key, Delegate);
        }

        public void RemoveEvents()
        {
            if (EventHandlerList != null)
                EventHandlerList.RemoveHandler(Key, Delegate);
        }

    }

    #endregion
}
