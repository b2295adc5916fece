/*
 * Holds the product model list, fetches it from the api/productModels endpoint, caches it in
 * StorageService and answers lookups by product key. The constructor loads the cache and marks the
 * state Succeed, so GetProductsState reads Succeed before any fetch. GetProducts sets it to
 * Waiting while the request runs, and PlanetService waits on that. The lookup helpers return
 * fallback values when no product has the key.
 */
using System.Collections;
using System.Collections.Generic;
using DordeZo.Model;
using DordeZo.Services;
using Matrix.Api;
using UnityEngine;
using UnityEngine.Networking;

namespace DordeZo.Services
{
    public class ProductService
    {
        public static readonly ProductService Default = new ProductService();

        /// <summary>
        /// Starts empty, is passed to the cache read, and is replaced whole by a successful fetch.
        /// </summary>
        public List<Product> Products = new List<Product>();

        private ProductService()
        {
            GetProductsState = ServiceState.None;

            LoadFromCache();
        }

        private const string ProductCacheKey = "ProductCacheKey";

        public ServiceState GetProductsState { get; private set; }

        public IEnumerator GetProducts()
        {
            GetProductsState = ServiceState.Waiting;
            string url = Settings.Default.DordeZoHost + "/api/productModels";

            var request = 
                UnityWebRequestHelper.AddARHeaders(UnityWebRequest.Get(url));

            yield return request.SendWebRequest();
            var result = UnityWebRequestHelper.ToApiResponse<ItemsResponse<Product>>(request);
            if (result.Status != 200)
            {
                // A failed fetch leaves the previous list in place.
                GetProductsState = ServiceState.Failed;
                Debug.LogErrorFormat("Http error while loading \"api/productModels\": [code: {0}, msg: {1}, device: {2}]",
                    result.Status, result.Message, DeviceIDManager.GetDeviceID());
            }
            else
            {
                Products = result.Items;
                SaveToCache();
                GetProductsState = ServiceState.Succeed;
            }
        }


        private void LoadFromCache()
        {
            Products = StorageService.Default.Get(ProductCacheKey, Products);
            // Loading from the cache counts as success even when nothing was stored.
            GetProductsState = ServiceState.Succeed;
        }

        private void SaveToCache()
        {
            StorageService.Default.Save(ProductCacheKey, Products);
        }


        public Product ProductBykey(string planetKey)
        {
            // Returns the first product with a matching key, or null when none matches.
            return Products.Find(p => p.Key == planetKey);
        }
        
        public EProductType PlanetType(string planetKey)
        {
            var product = ProductBykey(planetKey);
            if (product == null)
            {
                // Unknown keys are reported as Other.
                return EProductType.Other;
            }
            return product.Type;
        }
        
        public int MaxDeviceCount(string planetKey)
        {
            var product = ProductBykey(planetKey);
            if (product == null)
            {
                // Unknown keys allow zero devices.
                return 0;
            }
            return product.MaxDeviceCount;
        }

        public string MarkerUrl(string planetKey)
        {
            var product = ProductBykey(planetKey);
            if (product == null)
            {
                // Unknown keys have no marker URL.
                return null;
            }
            return product.AttachmentUrl;
        }

    }
}
