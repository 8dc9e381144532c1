/*
 * Keeps a list of L7Button members and tracks which one holds the group's focus, so that focusing
 * one clears the focus flag of the previous one. Members can be reached by index or located with
 * IndexOf.
 */
using System;
using System.Collections.Generic;

namespace ETK_Demo
{
    class L7Group
    {
        #region Fields
        private L7Button mCurrFocus;
        private List<L7Button> aList =  new List<L7Button>();
        #endregion

        //*********************************************
        public void FocusControl(L7Button aL7)
        {
            // Refocusing the current button clears nothing. Otherwise the old button receives
            // SetFocus(false), which does not call back into this method.
            if (mCurrFocus != null)
            {
                if (mCurrFocus != aL7)
                {
                    mCurrFocus.SetFocus(false);
                }
            }
            mCurrFocus = aL7;
        }

        //*********************************************
        public void Add(L7Button aL7)
        {
            // List.Add keeps duplicates, so a button added twice is counted twice.
            aList.Add(aL7);
        }

        //*********************************************
        public int Count
        {
            get
            {
                return aList.Count;
            }
        }
        //*********************************************
        public int IndexOf(L7Button aL7)
        {
            return aList.IndexOf(aL7);
        }

        //*********************************************
        public L7Button this[int i]
        {
            get
            {
                return aList[i];
            }
        }
    }
}
