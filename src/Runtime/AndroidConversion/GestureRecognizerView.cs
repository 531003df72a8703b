/*
 * Wraps one root view in an AbsoluteLayout and passes its touch events to a GestureDetector, which
 * turns horizontal drags and flings into Swipe calls on the DepControllerAndroid. The detector's
 * listener, YScrollDetector, handles a gesture in three steps. OnDown clears a per-gesture flag.
 * OnScroll may raise a swipe once horizontal travel exceeds SWIPE_MIN_DISTANCE. OnFling raises one
 * only if no scroll swipe has happened yet. Mostly vertical movement, and any movement while the
 * active control is a BlaiseSliderControl, never produces a swipe.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using PritaNor.Blaise.Layout.ControlsAndroid;
using PritaNor.Blaise.Layout.Rules;
using System;

namespace PritaNor.Blaise.Runtime.AndroidConversion
{
    public class GestureRecognizerView : AbsoluteLayout
    {
        private readonly View _root;
        private GestureDetector _gestureDetector;

        /// <summary>
        /// Adds root as a child and keeps it for Root and OnDraw; the detector built below shares
        /// the same controller.
        /// </summary>
        public GestureRecognizerView(Context context, View root, DepControllerAndroid depController) : base(context, null, 0)
        {
            AddView(root);
            _root = root;

            new GestureListener(this, depController);
            _gestureDetector = new GestureDetector(new YScrollDetector(depController, root));
        }
        public View Root
        {
            get
            {
                return _root;
            }
        }

        /// <summary>
        /// Decides swipes for this view; _swiped links OnDown, OnScroll and OnFling within one
        /// touch sequence so a gesture yields at most one swipe from scrolling plus fling.
        /// </summary>
        public class YScrollDetector : GestureDetector.SimpleOnGestureListener
        {
            private DepControllerAndroid _depController;
            private View _view;
            /// <summary>
            /// True once OnScroll has fired a swipe for the current gesture; cleared only in
            /// OnDown.
            /// </summary>
            private bool _swiped;
            public YScrollDetector(DepControllerAndroid depController, View view)
            {
                _depController = depController;
                _view = view;
            }

            /// <summary>
            /// Starting a new gesture clears the flag so the next drag can swipe again.
            /// </summary>
            public override bool OnDown(MotionEvent e)
            {
                _swiped = false;
                return base.OnDown(e);
            }

            public override bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY )
            {
                try
                {
                    // distanceX/distanceY are the movement since the previous scroll callback; for
                    // example 3 and 10 count as vertical, and the event is claimed without
                    // swiping.
                    if (Math.Abs(distanceY) > Math.Abs(distanceX))
                       return true;

                    // Sliders keep horizontal drags for themselves, so no swipe is raised.
                    if (_depController.ActiveControl is BlaiseSliderControl)
                        return false;

                    try
                    {
                        // After a swipe, later scroll callbacks of the same gesture are consumed
                        // without swiping again.
                        if (_swiped)
                            return true;
                        // Uses total travel from the down event e1 to the current event e2: with
                        // e1 at x 300 and e2 at x 150, the 150 px leftward move swipes left if it
                        // exceeds SWIPE_MIN_DISTANCE.
                        if (e1.GetX() - e2.GetX() > Constants.SWIPE_MIN_DISTANCE)
                        {
                            _swiped = true;
                            _depController.Swipe(SwipeDirection.Left);
                            return true;
                        }
                        else if (e2.GetX() - e1.GetX() > Constants.SWIPE_MIN_DISTANCE)
                        {
                            _swiped = true;
                            _depController.Swipe(SwipeDirection.Right);
                            return true;
                        }
                    }
                    catch { }
                    return false;
                }
                catch (Exception)
                {
                }
                return false;
            }

            /// <summary>
            /// A fling needs both horizontal travel beyond SWIPE_MIN_DISTANCE and a horizontal
            /// speed above SWIPE_THRESHOLD_VELOCITY, in either direction.
            /// </summary>
            public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
            {
                if (e1 == null || e2 == null)
                    return false;

                // A scroll in this gesture already swiped, so the fling is consumed to avoid a
                // second swipe.
                if (_swiped)
                    return true;

                if (_depController.ActiveControl is BlaiseSliderControl)
                    return false;
               
                try
                {
                    if (e1.GetX() - e2.GetX() > Constants.SWIPE_MIN_DISTANCE && Math.Abs(velocityX) > Constants.SWIPE_THRESHOLD_VELOCITY)
                    {
                        _depController.Swipe(SwipeDirection.Left);
                        return true;
                    }
                    else if (e2.GetX() - e1.GetX() > Constants.SWIPE_MIN_DISTANCE && Math.Abs(velocityX) > Constants.SWIPE_THRESHOLD_VELOCITY)
                    {
                        _depController.Swipe(SwipeDirection.Right);
                        return true;
                    }
                }
                catch { }
                return false;
            }
        }

        /// <summary>
        /// Has the same fling rules as YScrollDetector but no _swiped guard; its OnScroll only
        /// reports whether movement was mostly vertical.
        /// </summary>
        class GestureListener : GestureDetector.SimpleOnGestureListener
        {
            private DepControllerAndroid _depController;
            private View _view;
            public GestureListener(View view, DepControllerAndroid depController)
            {
                _depController = depController;
                _view = view;
            }

            public override bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
            {
                try
                {
                    if (Math.Abs(distanceY) > Math.Abs(distanceX))
                       return true;
                
                    return false;
                }
                catch (Exception)
                {
                }
                return false;
            }

            public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
            {
                if (e1 == null || e2 == null)
                    return false;

                if (_depController.ActiveControl is BlaiseSliderControl)
                    return false;
               
                try
                {
                    if (e1.GetX() - e2.GetX() > Constants.SWIPE_MIN_DISTANCE && Math.Abs(velocityX) > Constants.SWIPE_THRESHOLD_VELOCITY)
                    {
                        _depController.Swipe(SwipeDirection.Left);
                        return true;
                    }
                    else if (e2.GetX() - e1.GetX() > Constants.SWIPE_MIN_DISTANCE && Math.Abs(velocityX) > Constants.SWIPE_THRESHOLD_VELOCITY)
                    {
                        _depController.Swipe(SwipeDirection.Right);
                        return true;
                    }
                }
                catch { }
                return false;
            }
        }

        /// <summary>
        /// Each event goes to the detector. The base intercept result is returned only when the
        /// detector reports the event handled; otherwise false is returned and the event continues
        /// to the child.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            var eventConsumed = base.OnInterceptTouchEvent(ev);
            if (_gestureDetector.OnTouchEvent(ev))
                return eventConsumed;

            return false;
        }

        /// <summary>
        /// Events that reach this view also feed the detector, but the result comes from the base
        /// view.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent ev)
        {
            _gestureDetector.OnTouchEvent(ev);
            return base.OnTouchEvent(ev);
        }

        /// <summary>
        /// Draws the root over the base layout between Save and Restore, so canvas changes made
        /// while drawing the root do not carry over.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            canvas.Save();
            _root.Draw(canvas);
            canvas.Restore();
        }
    }
}
