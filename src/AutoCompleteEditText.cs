/*
 * An autocomplete text field whose background switches between a normal and an error drawable.
 * Every constructor runs the same setup, and callers mark or clear the error state through
 * ErrorState or Focus.
 */
using Android.Content;
using Android.Util;
using Android.Graphics;
using Android.Widget;

namespace LanvaNo
{
    class AutoCompleteEditText : AutoCompleteTextView
    {

        public AutoCompleteEditText(Context context) :
            base(context)
        {
            Init();
        }

        public AutoCompleteEditText(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
            Init();
        }

        public AutoCompleteEditText(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        {
            Init();
        }

        private void Init()
        {
            SetTypeface(Typeface.Default, TypefaceStyle.Normal);
            SetBgr(Resource.Drawable.edit_layer);
        }

        /// <summary>
        /// Write-only: true selects edit_layer_err, false returns to the normal edit_layer, both
        /// through SetBgr.
        /// </summary>
        public bool ErrorState { set { SetBgr(value ? Resource.Drawable.edit_layer_err : Resource.Drawable.edit_layer); } }

        public void Focus(bool bError)
        {
            ErrorState = bError;
            RequestFocus();
        }

        private void SetBgr(int resId)
        {
            // Padding is saved before the background changes because a new background drawable can
            // replace the view's padding with its own. Restoring it afterwards keeps the text in
            // the same place when toggling the error state.
            var iPaddingLeft = PaddingLeft;
            var iPaddingTop = PaddingTop;
            var iPaddingRight = PaddingRight;
            var iPaddingBottom = PaddingBottom;
            SetBackgroundDrawable(Resources.GetDrawable(resId));
            SetPadding(iPaddingLeft, iPaddingTop, iPaddingRight, iPaddingBottom);
        }

    }
}
