using System;
using System.Collections.Generic;

namespace UniLib.DataDef
{
    /// <summary>
    /// The languages of the user interface. The name is the folder under Locale that holds the texts.
    /// </summary>
    public enum LanguageDef
    {
        English,
        Chinese,
    }

    [Flags]
    public enum UserPermitDef
    {
        NONE = 0,
        READ = 1,
        WRITE = 2,
    }

    /// <summary>
    /// The parts of the program that a permit is given for.
    /// </summary>
    public enum UserPermitItemDef
    {
        DeviceDataView,
    }

    public class UserPermitStruct
    {
        public UserPermitItemDef Item { get; set; }
        public UserPermitDef Permit { get; set; }
    }

    public class UserStruct
    {
        public string Name { get; set; }
        public string Password { get; set; }
        public List<UserPermitStruct> Permits { get; set; } = new List<UserPermitStruct>();
    }

    /// <summary>
    /// The users file (config/Users.xml under the program's folder).
    /// </summary>
    public class UserList
    {
        public List<UserStruct> Users { get; set; } = new List<UserStruct>();
    }
}
