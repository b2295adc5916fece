/*
 * Product data such as key, serial number and description. ProductType holds the raw text, and the
 * read-only Type maps it to EProductType.
 */
using UnityEngine;

namespace DordeZo.Model
{
    /// <summary>
    /// 상품 엔티티 정보
    /// </summary>
	public class Product
	{
        public Product() { }

		public string Id { get; set; }
		
		public string Key { get; set; }

		public string Thumbnail { get; set; }

        public string SerialNumber { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// url 엔티티 일 경우에 url을 참조 한다
        /// </summary>
        public string AttachmentUrl { get; set; }

        public string Options { get; set; }

        public int MaxDeviceCount { get; set; }

        public string ProductType { get; set; }

        /// <summary>
        /// Matches exactly and case-sensitively: "picture" gives Picture and "planet" gives Model.
        /// "other", null, "Picture" or any other text gives Other.
        /// </summary>
        public EProductType Type
        {
            get
            {
                switch (ProductType)
                {
                    case "picture":
                        return EProductType.Picture;

                    case "planet":
                        return EProductType.Model;

                    case "other":
                        return EProductType.Other;

                    default:
                        return EProductType.Other;
                }
            }
        }
	}
}
