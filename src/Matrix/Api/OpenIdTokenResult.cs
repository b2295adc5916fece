/*
 * Token response whose CreateTime is set when the object is built. After JSON parsing, it
 * therefore marks the parse time unless the JSON carries CreateTime.
 */
using System;
using Newtonsoft.Json;

namespace Matrix.Api
{
    public class OpenIdTokenResult
    {
        public OpenIdTokenResult()
        {
            CreateTime = DateTime.Now;
        }

        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        [JsonProperty("expires_in")]
        public long ExpiresIn { get; set; }

        public DateTime CreateTime { get; set; }

        public bool NotExpires
        {
            get
            {
                // Valid until ExpiresIn minus 600 seconds after CreateTime: 3600 gives 3000
                // seconds, and any value of 600 or less reads as expired at once.
                return CreateTime.AddSeconds(ExpiresIn - (5 * 60) * 2) > DateTime.Now; //10분전
            }
        }
    }
}
