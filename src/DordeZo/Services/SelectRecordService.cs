/*
 * Remembers the last selected planet id under one storage key and saves it whenever
 * EntityService's current entity changes. Load matches the stored id against PlanetService's
 * MyPlanets, and LoadSelectImage returns it only if PlanetVirtualInfos knows the id. Save and
 * SaveSelectImage write the same key, so the last write wins.
 */
using DordeZo.Model;
using UniRx;

namespace DordeZo.Services
{
    public class SelectRecordService
    {
        public static SelectRecordService _instance;

        private SelectRecordService()
        {
            // The subscription starts when Default is first used; from then on each change of the
            // current entity is saved.
            EntityService.Default.CurrentEntity.Subscribe(Save);
        }

        public static SelectRecordService Default
        {
            get
            {
                if (_instance == null) _instance = new SelectRecordService();
                return _instance;
            }
        }

        const string SaveFileName = "SelectRecord";

        PlanetEntity current => EntityService.Default.CurrentEntity.Value;

        public void Save(PlanetEntity entity)
        {
            // A null selection is ignored, so the stored id survives a deselection.
            if (entity == null) return;
            string info = entity.Id;
            StorageService.Default.Save(SaveFileName, info);
        }

        public void SaveSelectImage(string id)
        {
            StorageService.Default.Save(SaveFileName, id);
        }

        public PlanetEntity Load()
        {
            string id = StorageService.Default.Get<string>(SaveFileName);
            // Returns null when my planets are not loaded or when no planet has the stored id.
            if (PlanetService.Default.MyPlanets == null) return null;
            return PlanetService.Default.MyPlanets.Find(planet => planet.Id == id);
        }
        public string LoadSelectImage()
        {
            string id = StorageService.Default.Get<string>(SaveFileName);
            if (!string.IsNullOrEmpty(id) && PlanetVirtualInfos.ExistsID(id))
                return id;

            return null;
        }
    }
}
