/*
 * Defines marker placement data for an entity: a versioned list of named MarkerOption transforms
 * (translate, quaternion rotation, scale), plus preset defaults for entities that have none. Every
 * static preset property builds new objects on each read. A caller can therefore change the
 * returned values without affecting later reads, as PlanetEntity does with the poster scale.
 * EntityMarkerOptionsV1 is the older flat layout that PlanetEntity converts into this version 2
 * list.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace DordeZo.Model
{
    /// <summary>
    /// Version 2 is the layout PlanetEntity deserializes directly; JSON with a top-level Version
    /// key is read as this type.
    /// </summary>
    public class EntityMarkerOptions
    {
        public EntityMarkerOptions() { }
        public int Version { get; set; }

        public List<MarkerOption> Options { get; set; }

        /// <summary>
        /// The image and card presets hold one option named "whole", while ModelEmpty holds two,
        /// "up" then "down", in that order.
        /// </summary>
        public static EntityMarkerOptions ImageEmpty { get { return new EntityMarkerOptions { Version = 2, Options = new List<MarkerOption> { EntityDefaultOptions.ImageMarkerOption } }; } }

        public static EntityMarkerOptions CardEmpty { get { return new EntityMarkerOptions { Version = 2, Options = new List<MarkerOption> { EntityDefaultOptions.DefaultCardMarkerOption } }; } }

        /// <summary>
        /// Index 0 is "up" and index 1 is "down", the same order ParseV1Options produces.
        /// </summary>
        public static EntityMarkerOptions ModelEmpty
        {
            get
            {
                var options = new EntityMarkerOptions();
                options.Version = 2;
                options.Options = new List<MarkerOption>();
                options.Options.Add(EntityDefaultOptions.DefaultBallUpMarkerOption);
                options.Options.Add(EntityDefaultOptions.DefaultBallDownMarkerOption);
                return options;
            }
        }
    }

    public class MarkerOption
    {
        public MarkerOption() { }

        public string Name { get; set; }

        public V3 Translate { get; set; }

        public V4 Rotation { get; set; }

        public V3 Scale { get; set; }

        /// <summary>
        /// Returns a fresh option named "empty" with zero translate and unit scale.
        /// </summary>
        public static MarkerOption Empty { get { return EntityDefaultOptions.DefaultEmptyOption; } }
    };

    public class EntityDefaultOptions
    {
        public EntityDefaultOptions() { }

        /// <summary>
        /// Identity rotation (W = 1) with a uniform 0.05 scale; NewImageEntity copies this scale
        /// into OriginScale.
        /// </summary>
        public static MarkerOption ImageMarkerOption
        {
            get
            {
                return new MarkerOption()
                {
                    Name = "whole",
                    Translate = new V3 { Y = 85f },
                    Scale = new V3 { X = 0.05f, Y = 0.05f, Z = 0.05f },
                    Rotation = new V4 { X = 0, Y = 0, Z = 0, W = 1 }
                };
            }
        }

        /// <summary>
        /// Rotation (0, 0.6, 0, 0.8) is a unit quaternion that turns about the Y axis by
        /// 2·acos(0.8), about 73.7 degrees.
        /// </summary>
        public static MarkerOption DefaultCardMarkerOption
        {
            get
            {
                return new MarkerOption()
                {
                    Name = "whole",
                    Translate = new V3(),
                    Scale = new V3 { X = 0.05f, Y = 0.05f, Z = 0.05f },
                    Rotation = new V4 { Y = 0.6f, W = 0.8f }
                };
            }
        }

        /// <summary>
        /// Fixed transform for the "up" marker; the values are used as stored and nothing here
        /// derives them.
        /// </summary>
        public static MarkerOption DefaultBallUpMarkerOption
        {
            get
            {
                return new MarkerOption()
                {
                    Name = "up",
                    Translate = new V3 { X = 73.57915f, Y = 97.3452f, Z = 87.023384f },
                    Scale = new V3 { X = 0.0517f, Y = 0.0517f, Z = 0.0517f },
                    Rotation = new V4 { X = -0.02930493f, Y = -0.6643523f, Z = -0.09254065f, W = -0.7410894f }
                };
            }
        }


        public static MarkerOption DefaultBallDownMarkerOption
        {
            get
            {
                return new MarkerOption()
                {
                    Name = "down",
                    Translate = new V3 { X = 72.599915f, Y = 94.64966f, Z = 98.30646f },
                    Scale = new V3 { X = 0.0517f, Y = 0.0517f, Z = 0.0517f },
                    Rotation = new V4 { X = -0.64123595f, Y = -0.1351615f, Z = 0.7458588f, W = 0.11934144f }
                };
            }
        }

        public static MarkerOption DefaultEmptyOption
        {
            get
            {
                return new MarkerOption()
                {
                    Name = "empty",
                    Translate = new V3(),
                    Rotation = new V4(),
                    Scale = new V3 { X = 1f, Y = 1f, Z = 1f }
                };
            }
        }
    }

    /// <summary>
    /// Older flat format. PlanetEntity.ParseV1Options maps the android fields to the "up" option
    /// and the ios fields to the "down" option, and any field absent from the JSON becomes 0.
    /// </summary>
    public class EntityMarkerOptionsV1
    {
        public EntityMarkerOptionsV1() { }

        // x, y, z
        public float androidTx { get; set; }
        public float androidTy { get; set; }
        public float androidTz { get; set; }

        // x, y, z, w
        public float androidRx { get; set; }
        public float androidRy { get; set; }
        public float androidRz { get; set; }
        public float androidRw { get; set; }

        // x, y, z
        public float androidSx { get; set; }
        public float androidSy { get; set; }
        public float androidSz { get; set; }

        // x, y, z
        public float iosTx { get; set; }
        public float iosTy { get; set; }
        public float iosTz { get; set; }

        // x, y, z, w
        public float iosRx { get; set; }
        public float iosRy { get; set; }
        public float iosRz { get; set; }
        public float iosRw { get; set; }

        // x, y, z
        public float iosSx { get; set; }
        public float iosSy { get; set; }
        public float iosSz { get; set; }
    }

}
