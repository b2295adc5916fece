/*
 * Links a location attachment to its tag URL, bundle URL and hash, along with a Unity GameObject
 * held in Component.
 */
using UnityEngine;

namespace DordeZo.Model
{
	public class LocationAttachmentAsset
	{
        public LocationAttachmentAsset() { }

		public string LocationId { get; set; }

		public int AttachmentId { get; set; }

        public string TagUrl { get; set; }

		public string BundleUrl { get; set; }

        public string BundleHash { get; set; }

		public GameObject Component { get; set; }

        public bool Stable { get; set; }

        public string AttachmentTitle { get; set; }

        public string ContentName { get; set; }
	}
}
