/*
 * Checks the current user's permission for an item through one shared instance, opening a login
 * dialog when no user name is set. IsReadable and IsWriteable both call GetCurrentUserPermit and
 * test a single flag bit of its result, and any exception is logged and becomes NONE or false.
 */
using System;
using UniLib.Logger;

namespace UniForm.Views
{
    public class UserInterfaceForm
    {
        /// <summary>
        /// Created once per process; GetInstance hands back this same object on every call.
        /// </summary>
        private static UserInterfaceForm mSelf = new UserInterfaceForm();

        public static UserInterfaceForm GetInstance()
        {
            return mSelf;
        }
        public UniLib.DataDef.UserPermitDef GetCurrentUserPermit(UniLib.DataDef.UserPermitItemDef def)
        {
            try
            {
                UniLib.DataDef.UserStruct user_def = UniLib.Modules.UserInterface.GetInstance().GetCurrentUser();
                if (user_def == null || string.IsNullOrEmpty(user_def.Name))
                {
                    Log.Info("当前无用户登录，如需操作需先登陆");
                    ViewLogIn view_login = new ViewLogIn();
                    // ShowDialog blocks until the login window closes; the permission is then read
                    // whether or not a login happened.
                    view_login.ShowDialog();
                }
                return UniLib.Modules.UserInterface.GetInstance().GetCurrentUserPermit(def);
            }
            catch (System.Exception err)
            {
                Log.Error(err.Message + err.InnerException?.ToString() + err.StackTrace);
            }
            // Reached only when an exception was caught above.
            return UniLib.DataDef.UserPermitDef.NONE;
        }
        public bool IsReadable(UniLib.DataDef.UserPermitItemDef def)
        {
            try
            {
                UniLib.DataDef.UserPermitDef user_permit_type = GetCurrentUserPermit(def);

                // Masking with READ keeps only that bit, so a value that combines READ and WRITE
                // still counts as readable.
                return (user_permit_type & UniLib.DataDef.UserPermitDef.READ) > 0;
            }
            catch (System.Exception err)
            {
                Log.Error(err.Message + err.InnerException?.ToString() + err.StackTrace);
            }
            return false;
        }
        public bool IsWriteable(UniLib.DataDef.UserPermitItemDef def)
        {
            try
            {
                UniLib.DataDef.UserPermitDef user_permit_type = GetCurrentUserPermit(def);
                return (user_permit_type & UniLib.DataDef.UserPermitDef.WRITE) > 0;
            }
            catch (System.Exception err)
            {
                Log.Error(err.Message + err.InnerException?.ToString() + err.StackTrace);
            }
            return false;
        }
    }
}
