/*
 * Profile data parsed from a Graph API "/me" JSON response, built on Unity's UserProfile.
 * ParseFromJson gives each optional field a default when its key is absent: an empty string, 0 or
 * false. It then sets the user ID and full name from the required "id" and "name" keys, and uses
 * the first name as the user name. The constructor starts with no image so a picture can be set
 * later.
 */
using com.telrania.dice.legends.model.dto;
using UnityEngine.SocialPlatforms.Impl;
using Facebook.MiniJSON;
using System.Collections.Generic;

namespace com.telrania.dice.legends.service.userservice.platform.facebook {
    class FacebookUserProfile : UnityEngine.SocialPlatforms.Impl.UserProfile {

        public FacebookUserProfile() {
            SetImage(null);
        }

        public string Email { get; set; }
        public string FullName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public GenderType Gender { get; set; }
        public string Link { get; set; }
        public string Locale { get; set; }
        public string UpdatedTime { get; set; }
        public string Birthday { get; set; }
        public double Timezone { get; set; }
        public bool Verified { get; set; }

        public void ParseFromJson(string json) {

            // Assumes the top-level JSON value is an object. A present key holding a non-string
            // value makes the string casts below throw InvalidCastException.
            var dic = (Dictionary<string, object>) Json.Deserialize(json);
            object o;

            Email = dic.TryGetValue("email", out o) ? (string) o : string.Empty;
            FirstName = dic.TryGetValue("first_name", out o) ? (string) o : string.Empty;
            LastName = dic.TryGetValue("last_name", out o) ? (string) o : string.Empty;

            var gender = dic.TryGetValue("gender", out o) ? (string) o : string.Empty;
            // Any value other than "male" or "female", including a missing one, maps to UNKNOWN.
            Gender = gender == "male" ? GenderType.MALE : (gender == "female" ? GenderType.FEMALE : GenderType.UNKNOWN);
                 
            Link = dic.TryGetValue("link", out o) ? (string) o : string.Empty;
            Locale = dic.TryGetValue("locale", out o) ? (string) o : string.Empty;
            UpdatedTime = dic.TryGetValue("updated_time", out o) ? (string) o : string.Empty;
            Birthday = dic.TryGetValue("birthday", out o) ? (string) o : string.Empty;
            // The JSON parser gives whole numbers as long and fractional ones as double.
            Timezone = dic.TryGetValue("timezone", out o) ? System.Convert.ToDouble(o) : 0d;
            // A missing key gives false, and && skips the cast in that case.
            Verified = dic.TryGetValue("verified", out o) && (bool) o;
            
            // "id" and "name" are read with the indexer, so a response without them throws
            // KeyNotFoundException after the optional fields above are already assigned.
            SetUserID((string) dic["id"]);
            FullName = (string) dic["name"];
            // The displayed user name is the first name; the full name is kept only in FullName.
            SetUserName(FirstName);
        }
    }
}
