/*
 * Extends ListView so that a horizontal fling raises NextPage or PreviousPage, while taps and
 * scrolling keep the normal list behaviour. Every touch event first goes to a GestureDetector that
 * reports back to this class as its listener. OnDown keeps the press that started a gesture, so a
 * fling can still be judged when the detector supplies no start event.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Shared.App;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class SwipeListView : ListView, GestureDetector.IOnGestureListener
    {
        /// <summary>
        /// Created in every constructor, with this view as its listener.
        /// </summary>
        private GestureDetector _gestureDetector;

        private MotionEvent _lastDownMotionEvent;

        public SwipeListView(Context context)
            : base(context)
        {
            _gestureDetector = new GestureDetector(this);            
        }

        public SwipeListView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            _gestureDetector = new GestureDetector(this);            
        }

        public SwipeListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            _gestureDetector = new GestureDetector(this);            
        }

        public event EventHandler PreviousPage;

        public event EventHandler NextPage;
        
        /// <summary>
        /// A handled gesture consumes the event, but a Down always goes on to the ListView as well,
        /// so pressing and selecting rows keep working.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (_gestureDetector.OnTouchEvent(e) && e.ActionMasked != MotionEventActions.Down)
            {
                return true;
            }
            return base.OnTouchEvent(e);
        }

        bool GestureDetector.IOnGestureListener.OnDown(MotionEvent e)
        {
            _lastDownMotionEvent = e;
            return true;
        }

        /// <summary>
        /// A fling counts as a page swipe when it moves more than 90 pixels horizontally with a
        /// horizontal speed above 60. Right to left raises NextPage, and left to right raises
        /// PreviousPage. Example: down at x=300 and up at x=180 is 120 pixels leftward, so NextPage
        /// fires if the speed is high enough. Any exception is swallowed and the fling is reported
        /// as unhandled.
        /// </summary>
        bool GestureDetector.IOnGestureListener.OnFling(MotionEvent e1, MotionEvent e2,
            float velocityX, float velocityY)
        {
            if (e1 == null)
            {
                e1 = _lastDownMotionEvent;
            }
            if (e1 == null || e2 == null)
            {
                return false;
            }
            try
            {
                if (e1.GetX() - e2.GetX() > 90 && Math.Abs(velocityX) > 60)
                {
                    if (NextPage != null) NextPage(this, new System.EventArgs());                    
                    return true;

                }
                else if (e2.GetX() - e1.GetX() > 90 && Math.Abs(velocityX) > 60)
                {
                    if (PreviousPage != null) PreviousPage(this, new System.EventArgs());
                    return true;
                }

            }
            catch
            { }

            return false;
        }

        void GestureDetector.IOnGestureListener.OnLongPress(MotionEvent e)
        {}

        /// <summary>
        /// Scrolls and single taps are left unhandled, so the ListView scrolls and selects as
        /// usual.
        /// </summary>
        bool GestureDetector.IOnGestureListener.OnScroll(MotionEvent e1, MotionEvent e2,
            float distanceX, float distanceY)
        {
            return false;
        }

        void GestureDetector.IOnGestureListener.OnShowPress(MotionEvent e)
        {}

        bool GestureDetector.IOnGestureListener.OnSingleTapUp(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// Only drops the reference to the gesture detector.
        /// </summary>
        void IDisposable.Dispose()
        {
            _gestureDetector = null;
        }

        IntPtr IJavaObject.Handle
        {
            get { return base.Handle; }
        }
    } 
}
