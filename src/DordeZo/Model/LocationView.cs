/*
 * Location data for display, with its attachments as Details entries whose integer Type is read as
 * a DetailType. Position is excluded from JSON, and IsHistory marks locations whose feature type
 * is exactly "LF".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace DordeZo.Model
{
    public class LocationView
    {
        public LocationView() { }

        /// <summary>
        /// Members are numbered in order from Unknown = 0 to Meta = 8, so reordering them changes
        /// how every stored Type integer is read.
        /// </summary>
        public enum DetailType
        {
            /// <summary>
            /// 알수없음
            /// </summary>
            Unknown,
            /// <summary>
            /// 이미지
            /// </summary>
            Image,
            /// <summary>
            /// 동영상
            /// </summary>
            Movie,
            /// <summary>
            /// 텍스트
            /// </summary>
            Text,
            /// <summary>
            /// 모델
            /// </summary>
            Model,
            /// <summary>
            /// 애니메이션
            /// </summary>
            Animation,
            /// <summary>
            /// 사운드
            /// </summary>
            Sound,
            /// <summary>
            /// 슈퍼노트
            /// </summary>
            Notebook,
            /// <summary>
            /// 메타데이터
            /// </summary>
            Meta
        };

        /// <summary>
        /// Only the raw int Type goes through JSON; UrlType is derived from it and skipped.
        /// </summary>
        public class Details
        {
            public Details() { }

            public int Id { get; set; }

            public string Title { get; set; }

            public string Url { get; set; }

            public string Content { get; set; }

            public string Thumbnail { get; set; }

            public int Type { get; set; }

            /// <summary>
            /// Casts without checking: Type 2 gives Movie, while a value outside 0 to 8 yields an
            /// unnamed enum value, not Unknown.
            /// </summary>
            [JsonIgnore]
            public DetailType UrlType
            {
                get
                {
                    return (DetailType)Type;
                }
            }
        }

        public string Name { get; set; }

        public string Id { get; set; }

        public string Description { get; set; }

        public float Latitude { get; set; }

        public float Longitude { get; set; }

        public float Diameter { get; set; }

        public string FeatureType { get; set; }

        public int Level { get; set; }

        [JsonIgnore]
        public Vector3 Position { get; set; }

        public DateTime UpdateTime { get; set; }

        public List<Details> Attachments { get; set; }

        public int Status { get; set; }

        /// <summary>
        /// Ordinal, case-sensitive comparison; a null FeatureType gives false.
        /// </summary>
        [JsonIgnore]
        public bool IsHistory { get { return this.FeatureType == "LF"; } }
    }
}
