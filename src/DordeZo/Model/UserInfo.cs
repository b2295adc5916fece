/*
 * A user profile with id, name, phone, email, picture and locale, all held as plain strings.
 */
using UnityEngine;

namespace DordeZo.Model
{
    public class UserInfo
    {
        public UserInfo() { }

        public string Id { get; set; }

        public string Name { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }

        public string Picture { get; set; }

        public string Locale { get; set; }

    }
}
