/*
 * One registered entity of a planet. Its marker placement comes from an Options JSON string or,
 * when that string is empty, from a preset chosen by PlanetKey. MarkerOptions parses the JSON or
 * picks the preset once and caches the result in mMarkerOptions. The two factory methods fill that
 * cache directly, together with OriginScale. ParseOptions accepts both the versioned layout and
 * the older flat V1 layout, converting V1 to version 2.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace DordeZo.Model
{
    public class PlanetEntity
    {
        public PlanetEntity() { }

        /// <summary>
        /// 엔티티 아이디
        /// </summary>
        public string Id { get; set; }

        public DateTime IDCreateTime { get; set; }

        public int SerialNumber { get; set; }

        public string PlanetKey { get; set; }

        public DateTime ActivateTime { get; set; }

        /// <summary>
        /// activate 된 사람의 ID
        /// </summary>
        public string AccountId { get; set; }

        public DateTime LastActiveTime { get; set; }

        /// <summary>
        /// url 엔티티 일 경우에 url을 참조 한다
        /// </summary>
        public string AttachmentUrl { get; set; }

        public string Options { get; set; }

        public int MaxDeviceCount { get; set; }

        public string SN { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Set only by the factory methods, from the first option's scale; on other instances it
        /// stays Vector3.zero.
        /// </summary>
        [JsonIgnore]
        public Vector3 OriginScale { get; private set; }

        /// <summary>
        /// 비어 있는 이미지가 표시되는 AR-ID용
        /// </summary>
        public static PlanetEntity NewImageEntity(string id, string key = null)
        {
            // PlanetVirtualInfos.EntityKey supplies the key only when none is passed.
            if (key == null)
                key = PlanetVirtualInfos.EntityKey(id);
            
            var entity = new PlanetEntity();
            entity.Id = id;
            entity.PlanetKey = key;
            // ImageEmpty builds a new object, so OriginScale becomes (0.05, 0.05, 0.05).
            entity.mMarkerOptions = EntityMarkerOptions.ImageEmpty;
            entity.OriginScale = entity.mMarkerOptions.Options[0].Scale.ToVector3();

            return entity;
        }

        /// <summary>
        /// 포스터 이벤트용
        /// </summary>
        public static PlanetEntity NewActivityPosterEntity(string key, string url)
        {
            var entity = new PlanetEntity
            {
                PlanetKey = key,
                AttachmentUrl = url,
                Id = "activity",
                mMarkerOptions = EntityMarkerOptions.ImageEmpty
            };

            // This scale change affects only this entity, because ImageEmpty returns a new list on
            // each read; OriginScale then becomes 0.25 on each axis.
            entity.mMarkerOptions.Options[0].Scale = new V3() { X = 0.25f, Y = 0.25f, Z = 0.25f };
            entity.OriginScale = entity.mMarkerOptions.Options[0].Scale.ToVector3();

            return entity;
        }

        /// <summary>
        /// True only while nothing is cached and Options is null or empty. Reading MarkerOptions
        /// fills the cache, after which this returns false.
        /// </summary>
        [JsonIgnore]
        public bool IsEmptyInServer { get { return mMarkerOptions == null && string.IsNullOrEmpty(Options); } }

        [JsonIgnore]
        private EntityMarkerOptions mMarkerOptions;
        [JsonIgnore]
        public EntityMarkerOptions MarkerOptions
        {
            get 
            { 
                // The first read decides and stores the result, so later changes to Options or
                // PlanetKey do not change it.
                if (mMarkerOptions == null)
                {
                    if (string.IsNullOrEmpty(Options))
                        mMarkerOptions = newMarkerOptionsEmpty();
                    else
                        mMarkerOptions = ParseOptions(Options);
                }

                return mMarkerOptions;
            }
        }

        EntityMarkerOptions newMarkerOptionsEmpty()
        {
            // Image and EnvAR keys get ImageEmpty, and LunarMini and LunarRegular get CardEmpty.
            // LunarPro, every other key and a null key fall to ModelEmpty.
            switch (PlanetKey)
            {
                case PlanetKeys.LunarImage:
                case PlanetKeys.CassiniImage:
                case PlanetKeys.LunarEnvAR:
                case PlanetKeys.CassiniEnvAR:
                    return EntityMarkerOptions.ImageEmpty;

                case PlanetKeys.LunarMini:
                case PlanetKeys.LunarRegular:
                    return EntityMarkerOptions.CardEmpty;

                case PlanetKeys.LunarPro:
                default:
                    return EntityMarkerOptions.ModelEmpty;
            }
        }
       
        private static EntityMarkerOptions ParseOptions(string json)
        {
            // Parses the JSON once only to test for a top-level Version key, then deserializes it
            // again in the chosen parser; invalid JSON throws here.
            var job = JObject.Parse(json);
            if (job["Version"] != null)
                return ParseV2Options(json);
            else
                return ParseV1Options(json);
        }

        private static EntityMarkerOptions ParseV2Options(string json)
        {
            return JsonConvert.DeserializeObject<EntityMarkerOptions>(json);
        }

        private static EntityMarkerOptions ParseV1Options(string json)
        {
            // Missing V1 fields deserialize as 0, so a converted option can come out with zero
            // scale or rotation.
            var vob = JsonConvert.DeserializeObject<EntityMarkerOptionsV1>(json);

            var vOptions = new EntityMarkerOptions() { Version = 2 };
            vOptions.Options = new List<MarkerOption>();
            vOptions.Options.Add(new MarkerOption
            {
                Name = "up",
                Translate = new V3 { X = vob.androidTx, Y = vob.androidTy, Z = vob.androidTz },
                Scale = new V3 { X = vob.androidSx, Y = vob.androidSy, Z = vob.androidSz },
                Rotation = new V4 { X = vob.androidRx, Y = vob.androidRy, Z = vob.androidRz, W = vob.androidRw }
            });

            vOptions.Options.Add(new MarkerOption
            {
                Name = "down",
                Translate = new V3 { X = vob.iosTx, Y = vob.iosTy, Z = vob.iosTz },
                Scale = new V3 { X = vob.iosSx, Y = vob.iosSy, Z = vob.iosSz },
                Rotation = new V4 { X = vob.iosRx, Y = vob.iosRy, Z = vob.iosRz, W = vob.iosRw }
            });

            return vOptions;
        }
    }
}
