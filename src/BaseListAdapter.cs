/*
 * Supplies an empty expandable list adapter for the ticket lists to build on. It reports no groups
 * and one child per group, and it returns the recycled view unchanged. It also offers an
 * end-of-list event and a helper that marks a row as selected. Subclasses keep the context for
 * inflating rows and override the counts and the views.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace LanvaNo {
    public delegate void EndOfListEventHandler(object sender, EventArgs e);

    public class BaseListAdapter: BaseExpandableListAdapter  {
        /// <summary>
        /// Raised through OnEndOfList; each subclass decides when, for example when its last group
        /// row is drawn.
        /// </summary>
        public event EndOfListEventHandler EndOfList;
        protected virtual void OnEndOfList(EventArgs e) {
            if (EndOfList != null) {
                EndOfList(this, e);
            }
        }

        protected Context _context;

        public BaseListAdapter(Context context) {
            _context = context;
        }

        /// <summary>
        /// Returns a placeholder object; the ids below are just the positions, and HasStableIds is
        /// false, so the list does not rely on them across data changes.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition) {
            return new Java.Lang.String("child");
        }

        public override long GetChildId(int groupPosition, int childPosition) {
            return childPosition;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent) {
            return convertView;
        }

        /// <summary>
        /// One child per group, so every group expands into a single detail row.
        /// </summary>
        public override int GetChildrenCount(int groupPosition) {
            return 1;
        }

        public override Java.Lang.Object GetGroup(int groupPosition) {
            return new Java.Lang.String("Group");
        }

        /// <summary>
        /// Zero groups, so a plain BaseListAdapter shows an empty list until a subclass overrides
        /// this.
        /// </summary>
        public override int GroupCount {
            get {
                return 0;
            }
        }

        public override long GetGroupId(int groupPosition) {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent) {
            return convertView;
        }

        public override bool HasStableIds {
            get {
                return false;
            }
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition) {
            return true;
        }

        /// <summary>
        /// Image level 1 or 0 picks the state of the check image's drawable when the row has one;
        /// the row background turns white when selected and transparent otherwise.
        /// </summary>
        protected virtual void SetSelectedColor(View convertView, bool isSelected) {
            ImageView imageView = convertView.FindViewById<ImageView>(Resource.Id.check);

            if (isSelected) {
                if (imageView != null) {
                    imageView.SetImageLevel(1);
                }
                convertView.SetBackgroundColor(Color.White);
            }
            else {
                if (imageView != null) {
                    imageView.SetImageLevel(0);
                }
                convertView.SetBackgroundColor(Color.Transparent);
            }
        }
    }
}
