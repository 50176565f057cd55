using UniLib.Common;
using UniLib.DataDef;

namespace UniLib.Modules
{
    /// <summary>
    /// The signed-in user and the permits of each user per item, from config/Users.xml under the
    /// program's folder.
    /// </summary>
    public class UserInterface
    {
        private static readonly UserInterface _instance = new UserInterface();
        private UserStruct _currentUser;

        public static UserInterface GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// Null before anyone has logged in.
        /// </summary>
        public UserStruct GetCurrentUser()
        {
            return _currentUser;
        }

        public UserPermitDef GetCurrentUserPermit(UserPermitItemDef item)
        {
            var permit = _currentUser?.Permits.Find(p => p.Item == item);
            return permit == null ? UserPermitDef.NONE : permit.Permit;
        }

        /// <summary>
        /// Signs the user in when name and password match an entry of the users file. A wrong pair
        /// leaves the signed-in user as it was.
        /// </summary>
        public bool Login(string name, string password)
        {
            var users = mConfig.XmlRead<UserList>(mConfig.GetRootPath() + "/config/Users.xml");
            var user = users?.Users.Find(u => u.Name == name && u.Password == password);
            if (user == null)
            {
                return false;
            }
            _currentUser = user;
            return true;
        }
    }
}
