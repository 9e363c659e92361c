/*
 * Text field that switches between a normal and an error background drawable through the
 * write-only ErrorState, and keeps its padding across each switch. All three constructors run
 * Init, so every instance starts with the normal background and the default typeface.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.Util;

namespace LanvaNo
{
    class InputEditText : EditText
    {
        public InputEditText(Context context) : base(context)
        {
            Init();
        }

        public InputEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public InputEditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Init();
        }

        private void Init()
        {
            SetTypeface(Typeface.Default, TypefaceStyle.Normal);
            SetBgr(Resource.Drawable.edit_bgr);
        }

        public bool ErrorState
        {
            set
            {
                SetBgr(value ? Resource.Drawable.edit_bgr_err : Resource.Drawable.edit_bgr);
            }
        }

        /// <summary>
        /// Sets the error look before taking focus, so a caller can flag a bad field and move to it
        /// in one call.
        /// </summary>
        public void Focus(bool bError)
        {
            ErrorState = bError;
            RequestFocus();
        }

        /// <summary>
        /// The paddings are read before the drawable changes so they can be put back afterwards,
        /// including on the first switch made from Init.
        /// </summary>
        private void SetBgr(int resId)
        {
            int l = PaddingLeft;
            int t = PaddingTop;
            int r = PaddingRight;
            int b = PaddingBottom;
            SetBackgroundDrawable(Resources.GetDrawable(resId));
            SetPadding(l, t, r, b); // restore original paddings, become zero after SetBackgroundResource
        }
    }
}
