/*
 * Drives a Unity page for picking an AR target from a scrolling list and then opening the scan or
 * game view for it. The list has a fixed layout: two built-in image entities first, then the
 * user's planets from PlanetService, then an add slot at the end. planetDict maps each list index
 * to its entity, and lastSelectId is the single source for CurrentEntity. Index changes, a
 * per-frame Update and the asset loader together keep the info text, the 3D preview and the
 * loading overlay in step. A list rebuild runs as a coroutine, and any index change that arrives
 * meanwhile is queued as a DelayAction and replayed from Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DG.Tweening;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.GZip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DordeZo;
using DordeZo.Model;
using DordeZo.Services;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

namespace DordeZo
{
    public class UISelectTarget2 : TTUIPage
    {
        /// <summary>
        /// Built-in image entities. The constructor fills this list once and it is never changed
        /// afterwards, so its count is the index where user planets start.
        /// </summary>
        List<PlanetEntity> paperEntityList = new List<PlanetEntity>();
        /// <summary>
        /// List index to entity. pushEnity fills it in push order, and refreshPlanets clears it
        /// together with the list.
        /// </summary>
        Dictionary<int, PlanetEntity> planetDict = new Dictionary<int, PlanetEntity>();
        private int PlanetIndexBegin { get {return paperEntityList.Count;}}
        private int PlanetCount { get { return Services.PlanetService.Default.MyPlanets == null ? 0 : Services.PlanetService.Default.MyPlanets.Count; }}
        /// <summary>
        /// Index of the add slot, just past the last planet. For example, with 2 built-in images
        /// and 3 planets, the planets sit at indices 2 to 4 and the add slot is 5.
        /// </summary>
        private int AddIndex { get {return PlanetIndexBegin + PlanetCount;}}

        SelectTarget2 uiObj;
        SelectScene2 Scene { get { return uiObj.SelectSceneInstance.GetComponent<SelectScene2>(); } }
        PlanetScrollList planetList;
        PlanetLoading planetLoading;
        GameObject mainCameraObj;
        string lastSelectId = null;

        /// <summary>
        /// Resolves lastSelectId by searching the built-in images first and then the user's
        /// planets. Returns null when no entity has that id, as happens after the add slot has been
        /// selected.
        /// </summary>
        private PlanetEntity CurrentEntity
        {
            get
            {
                var paper = paperEntityList.Find(p => { return p.Id == lastSelectId; });
                if (paper != null)
                {
                    return paper;
                }
                if (Services.PlanetService.Default.MyPlanets != null)
                {
                    var planet = Services.PlanetService.Default.MyPlanets.Find(p => { return p.Id == lastSelectId; });
                    if (planet != null)
                    {
                        return planet;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// These match the order the constructor adds the images: the Cassini image at 0 and the
        /// moon image at 1.
        /// </summary>
        private const int PaperCassiniIndex = 0;
        private const int PaperLunarIndex = 1;

        GameObject infoGroup1;
        GameObject infoGroup2;
        GameObject infoGroupAdd;
        GameObject buttonGroup;

        Button btnUnbind;
        Button btnChangeName;
        Button btnGame;
        Button btnToNext;
        InputField inputName;

        Text txtTitle;
        Text txtInfo1;
        Text txtInfo2;
        Text txtInfo3;
        Text txtInfo4;

        Text txtSubtitle;
        Text txtDescription;
        Text txtAddDesc;

        GameObject imgAdd;
        GameObject imgGame;

        private delegate bool BoolDelegate();

        /// <summary>
        /// Pairs an action with a condition. Update runs the action on the first frame the
        /// condition is true and then drops the entry.
        /// </summary>
        class DelayAction
        {
            BoolDelegate checkHandler;
            public Action action;
            public bool used = false;
            /// <summary>
            /// False when no handler is attached. With several handlers, only the last one's result
            /// counts, as with any multicast delegate.
            /// </summary>
            public bool Check() { return checkHandler != null && checkHandler(); }
            /// <summary>
            /// Both accessors read the current handler, build the combined or reduced delegate, and
            /// swap it in with CompareExchange. They retry if another writer replaced the handler
            /// between the read and the swap.
            /// </summary>
            public event BoolDelegate check
            {
                add
                {
                    BoolDelegate comparand, exchange;
                    do
                    {
                        comparand = this.checkHandler;
                        exchange = comparand + value;
                    }
                    while (System.Threading.Interlocked.CompareExchange(ref this.checkHandler, exchange, comparand) != comparand);
                }

                remove
                {
                    BoolDelegate comparand, exchange;
                    do
                    {
                        comparand = this.checkHandler;
                        exchange = comparand - value;
                    }
                    while (System.Threading.Interlocked.CompareExchange(ref this.checkHandler, exchange, comparand) != comparand);
                }
            }
        }
        List<UISelectTarget2.DelayAction> delayActionList = new List<UISelectTarget2.DelayAction>();

        /// <summary>
        /// Non-null only while refreshPlanetsAsync is still filling the list. onIndexChange uses it
        /// to decide whether to defer.
        /// </summary>
        Coroutine refreshPlanetsTask = null;

        public UISelectTarget2()
            : base(UIType.Normal, UIMode.HideOther, UICollider.Normal, UIFillMode.Bottom)
        {
            // Both built-in entities are queued with the asset loader here, so they start loading
            // before the page is first shown.
            uiPath = "ui2/UISelectTarget2";
            var entity1 = PlanetEntity.NewImageEntity("imgMoon", "imgMoon");
            var entity2 = PlanetEntity.NewImageEntity("imgCassini", "imgCassini");
            paperEntityList.Add(entity2);
            paperEntityList.Add(entity1);
            AssetsLoadManager2.Default.PushPlanet(entity1);
            AssetsLoadManager2.Default.PushPlanet(entity2);
        }

        public override FillStruct FillColor()
        {
            // Page background fill: clear at the top, black at the bottom.
            return new FillStruct()
            {
                top = Color.clear,
                bottom = Color.black
            };
        }

        public override void Awake(GameObject go)
        {
            // Cached so that showScene and hideScene can turn the main camera off while this page
            // shows and back on when it hides.
            mainCameraObj = Camera.main.gameObject;
            uiObj = go.GetComponent<SelectTarget2>();

            infoGroup1 = TransformHelpers.FindNest(go.transform, "InfoGroup1").gameObject;
            infoGroup2 = TransformHelpers.FindNest(go.transform, "InfoGroup2").gameObject;
            infoGroupAdd = TransformHelpers.FindNest(go.transform, "InfoGroupAdd").gameObject;
            buttonGroup = TransformHelpers.FindNest(go.transform, "ButtonGroup").gameObject;

            btnToNext = TransformHelpers.FindNest(go.transform, "BtnEnter").GetComponent<Button>();
            // With no current entity (the add slot), Enter opens the QR-code flow. Otherwise it
            // does nothing until the entity's assets finish loading, shows retry tips if loading
            // failed, and only then moves on.
            btnToNext.onClick.AddListener(() =>
            {
                var entity = CurrentEntity;
                if (entity == null)
                {
                    gotoQRCodeView();
                    return;
                }
                if (!AssetsLoadManager2.Default.IsComplete(entity.Id))return;
                if (AssetsLoadManager2.Default.IsError(entity.Id))
                {
                    showDownloadErrorTips();
                    return;
                }
                StartCoroutine(gotoNext());
            });

            btnUnbind = TransformHelpers.FindNest(go.transform, "BtnUnbind").GetComponent<Button>();
            btnUnbind.onClick.AddListener(unbind);

            btnChangeName = TransformHelpers.FindNest(go.transform, "BtnChangeName").GetComponent<Button>();
            btnChangeName.onClick.AddListener(changeName);

            btnGame = TransformHelpers.FindNest(go.transform, "BtnGame").GetComponent<Button>();
            btnGame.onClick.AddListener(startGame);

            txtTitle = TransformHelpers.FindNest(go.transform, "TxtTitle").GetComponent<Text>();
            txtInfo1 = TransformHelpers.FindNest(go.transform, "TxtName").GetComponent<Text>();
            txtInfo2 = TransformHelpers.FindNest(go.transform, "TxtRate").GetComponent<Text>();
            txtInfo3 = TransformHelpers.FindNest(go.transform, "TxtID").GetComponent<Text>();
            txtInfo4 = TransformHelpers.FindNest(go.transform, "TxtBind").GetComponent<Text>();
            txtSubtitle = TransformHelpers.FindNest(go.transform, "TxtSubtitle").GetComponent<Text>();
            txtDescription = TransformHelpers.FindNest(go.transform, "TxtDescription").GetComponent<Text>();
            txtAddDesc = TransformHelpers.FindNest(go.transform, "TxtAddDesc").GetComponent<Text>();

            inputName = TransformHelpers.FindNest(go.transform, "InputName").GetComponent<InputField>();
            inputName.onEndEdit.AddListener(onIntpuNameEndEdit);
            // Each typed character passes through onValidateInput, which enforces the width limit.
            inputName.onValidateInput += onValidateInput;
            inputName.gameObject.SetActive(false);

            planetLoading = go.GetComponentInChildren<PlanetLoading>();
            planetLoading.gameObject.SetActive(false);

            planetList = TransformHelpers.FindNest(go.transform, "ScrollList2").GetComponent<PlanetScrollList>();
            planetList.content.OnIndexChange += onIndexChange;
            planetList.content.OnScrollStop += onScrollStop;
            // Same checks as Enter, except that a null entity is simply ignored instead of opening
            // the QR-code flow.
            planetList.content.OnIconSelect += () => {
                var entity = CurrentEntity;
                if (entity == null)return;
                if (!AssetsLoadManager2.Default.IsComplete(entity.Id))return;
                if (AssetsLoadManager2.Default.IsError(entity.Id))
                {
                    showDownloadErrorTips();
                    return;
                }
                StartCoroutine(gotoNext());
            };
            planetList.RemoveAllItem();

            imgAdd = TransformHelpers.FindNest(go.transform, "AddPicture").gameObject;
            imgAdd.gameObject.SetActive(false);

            imgGame = TransformHelpers.FindNest(go.transform, "ImgGame").gameObject;
            imgGame.gameObject.SetActive(false);

            // Assignment replaces any earlier handler. The list is then built once right away
            // without waiting for the service to report a change.
            Services.PlanetService.Default.OnPlanetsListRefresh = refreshPlanets;
            refreshPlanets();
            uiObj.OnUpdate += Update;
        }

        /// <summary>
        /// Layout for model entities: the info group plus the button group. The title falls back to
        /// the product name when the entity has no custom name.
        /// </summary>
        private void showModelText(PlanetEntity entity) {
            txtTitle.gameObject.SetActive(true);
            infoGroupAdd.SetActive(false);
            buttonGroup.SetActive(true);
            infoGroup1.SetActive(true);
            infoGroup2.SetActive(false);
            var planet = entity;
            var data = ArDisplayObjectService.GetDataByKey(planet.PlanetKey);
            txtTitle.text = planet.Name != null ? planet.Name : data.product_name;
            txtInfo1.text = TextService.TxtById(45) + ": " + data.name;
            txtInfo2.text = data.info_lb;
            txtInfo3.text = TextService.TxtById(49) + ": " + planet.SN;
            // The bound-device count is the number of comma-separated entries in AccountId, so
            // "a,b" gives 2. It is shown together with MaxDeviceCount.
            var ids = planet.AccountId.Split(',');
            txtInfo4.text = TextService.TxtById(57) + ": " + string.Format("{0}{1}{2}{3}", ids.Length, TextService.TxtById(58), planet.MaxDeviceCount, TextService.TxtById(59));
        }

        /// <summary>
        /// Layout for image entities: the second info group, no buttons, and a light title font.
        /// </summary>
        private void showPaperText(PlanetEntity entity) {
            txtTitle.gameObject.SetActive(true);
            infoGroupAdd.SetActive(false);
            buttonGroup.SetActive(false);
            infoGroup1.SetActive(false);
            infoGroup2.SetActive(true);
            var planet = entity;
            var data = ArDisplayObjectService.GetDataByKey(planet.PlanetKey);
            txtTitle.text = planet.Name != null ? planet.Name : data.product_name;
            txtTitle.font = Services.FontService.Default.GetFont(null, "Light");
            txtSubtitle.text = string.Empty;
            txtDescription.text = TextService.TxtById(52) + data.name + ".";
        }

        /// <summary>
        /// Layout for the add slot, using fixed texts instead of entity data.
        /// </summary>
        private void showAddText() {
            txtTitle.gameObject.SetActive(true);
            infoGroupAdd.SetActive(true);
            buttonGroup.SetActive(false);
            infoGroup1.SetActive(false);
            infoGroup2.SetActive(false);
            txtTitle.text = TextService.TxtById(171);
            txtTitle.font = Services.FontService.Default.GetFont(null, "Light");
            txtAddDesc.text = TextService.TxtById(172);
        }

        private void hideText()
        {
            txtTitle.gameObject.SetActive(false);
            buttonGroup.SetActive(false);
            infoGroup1.SetActive(false);
            infoGroup2.SetActive(false);
            infoGroupAdd.SetActive(false);
        }

        /// <summary>
        /// A null planet means the add slot. Image entities get the image layout; every other type
        /// gets the model layout, with the game icon shown only for the Model type.
        /// </summary>
        private void refreshText(PlanetEntity planet)
        {
            if (planet == null)
            {
                showAddText();
                return;
            }

            var type = ArDisplayObjectService.GetDataByKey(planet.PlanetKey).type;
            if (type == ArDisplayObjectData.ObjectType.Image)
            {
                showPaperText(planet);
            }
            else
            {
                imgGame.SetActive(type == ArDisplayObjectData.ObjectType.Model);
                showModelText(planet);
            }
        }

        /// <summary>
        /// Width in half-width units under the runtime's default encoding: a character encoding to
        /// one byte counts 1, one encoding to more bytes counts 2. Under UTF-8, for example, "aé"
        /// counts 1 + 2 = 3.
        /// </summary>
        private int stringHalfWidthCount(string txt)
        {
            int count = 0;
            if (txt != null)
            {
                for (int i = 0; i < txt.Length; ++i)
                {
                    char c = txt[i];
                    int l = Encoding.Default.GetByteCount(string.Empty + c);
                    if (l == 1)count += 1;
                    else if (l > 1)count += 2;
                }
            }
            return count;
        }

        /// <summary>
        /// Measures what the text would become after this keystroke and returns '\0' to reject the
        /// character if its width exceeds characterLimit. For example, with a limit of 10 and a
        /// 9-unit text, a one-byte character is accepted (10) but the next one is refused (11).
        /// </summary>
        private char onValidateInput(string text, int charIndex, char addedChar)
        {
            int limit = inputName.characterLimit;
            int caretPosition = inputName.caretPosition;
            int selectionAnchorPosition = inputName.selectionAnchorPosition;
            var selectStart = Mathf.Min(selectionAnchorPosition, caretPosition);
            var selectEnd = Mathf.Max(selectionAnchorPosition, caretPosition);
            var selectLen = selectEnd - selectStart;
            int txtLen = 0;
            // A caret away from the insert index means a selection is being replaced, so the
            // selected span is removed before measuring.
            bool selected = caretPosition != charIndex && (selectStart + selectLen) <= text.Length;

            if (selected)
            {
                // When the selection covers the whole text, txtLen stays 0, so any character that
                // replaces it is accepted.
                if (selectLen < text.Length)
                {
                    string newTxt = text.Remove(selectStart, selectLen);
                    txtLen = stringHalfWidthCount(newTxt + addedChar);
                }
            }
            else
            {
                txtLen = stringHalfWidthCount(text + addedChar);
            }

            if (txtLen > limit)
            {
                addedChar = '\0';
            }

            return addedChar;
        }

        /// <summary>
        /// Leaving the field always restores the title. Empty input only warns. A changed name asks
        /// for confirmation before rename runs, and an unchanged name does nothing.
        /// </summary>
        private void onIntpuNameEndEdit(string txt)
        {
            inputName.gameObject.SetActive(false);
            txtTitle.gameObject.SetActive(true);
            if (string.IsNullOrEmpty(txt))
            {
                MessageService2.Warning(TextService.TxtById(120), TextService.TxtById(121));
            }
            else if (txt != txtTitle.text)
            {
                MessageService2.Confirm(TextService.TxtById(122), TextService.TxtById(123) + txtTitle.text + TextService.TxtById(124) + txt, () =>
               {
                   StartCoroutine(rename(txt));
               });
            }
        }

        /// <summary>
        /// Swaps the title for the input field prefilled with the current name. onIntpuNameEndEdit
        /// swaps them back.
        /// </summary>
        private void changeName()
        {
            inputName.gameObject.SetActive(true);
            inputName.Select();
            inputName.text = txtTitle.text;
            txtTitle.gameObject.SetActive(false);
        }

        /// <summary>
        /// The progress page covers the service call. The title shows the new name only when
        /// RenameState is not Failed afterwards.
        /// </summary>
        private IEnumerator rename(string newName)
        {
            TTUIPage.ShowPage<UIProgress>();
            yield return Services.PlanetService.Default.Rename(CurrentEntity, newName);
            TTUIPage.ClosePage<UIProgress>();

            if (Services.PlanetService.Default.RenameState == ServiceState.Failed)
            {
                MessageService2.Error(TextService.TxtById(125), TextService.TxtById(126));
            }
            else
            {
                txtTitle.text = newName;
            }
        }

        /// <summary>
        /// Records the entity as current in the entity and factory services and opens the camera
        /// before any scene objects are switched. With game true it ends in the game view;
        /// otherwise it ends in the scan view.
        /// </summary>
        public IEnumerator gotoNext(bool game = false)
        {
            var planet = CurrentEntity;
            if (planet == null)
            {
                yield break;
            }
            DordeZo.Services.EntityService.Default.SetCurrentEntity(planet);
            Services.FactoryService.Default.Current = planet;
            yield return CameraManager.Instance.OpenCameraDevice();

            string planetKey = planet.PlanetKey;
            var data = ArDisplayObjectService.GetDataByKey(planetKey);
            UnityEngine.Object[] objs;
            if (AssetsLoadManager2.Default.TryGetAsset(planet.Id, data.scene_bundle, out objs))
            {
                // Runs only when the bundle's object set differs from the last one. The previous
                // set is deactivated, and from the new set only objects carrying
                // ARSceneComponentBase are activated; the rest keep their current active state.
                if (lastSceneObjs!=objs) {
                    for (int i = 0; lastSceneObjs!=null && i < lastSceneObjs.Length; ++i)
                    {
                        var obj = lastSceneObjs[i] as GameObject;
                        obj.SetActive(false);
                    }
                    for (int i = 0; i < objs.Length; ++i)
                    {
                        var obj = objs[i] as GameObject;
                        var tComp = obj.GetComponent<ARSceneComponentBase>();
                        if (tComp != null) {
                            obj.SetActive(true);
                        }
                    }
                    lastSceneObjs = objs;
                }
            }
            else
            {
                Debug.LogError("Error: Have no scene bundle asset ...");
            }
            // The page is hidden and the next view opened inside the transition callback.
            UITransitionMask.Transition(() =>
            {
                hideScene();
                if (game)
                {
                    ShowGameView(planet);
                }
                else
                {
                    ScanViewController.Default.ShowScanStarView(planet, false);
                }
            });
        }

        /// <summary>
        /// Points the model marker for this entity at the data's marker, then opens the scan view
        /// with the "gametarget" mode.
        /// </summary>
        public void ShowGameView(PlanetEntity planet)
        {
            string planetKey = planet.PlanetKey;
            var data = ArDisplayObjectService.GetDataByKey(planetKey);
            ARManager.Instance.UpdateModelMarkerById(planet.Id, data.marker);
            ScanViewController.Default.ShowScanView(planetKey, "gametarget");
        }

        private void unbind()
        {
            // The entity is read when the user confirms, not when the button is pressed.
            MessageService2.Confirm(TextService.TxtById(60), string.Empty, () =>
            {
                var entity = CurrentEntity;
                StartCoroutine(unbind(entity));
            });
        }

        /// <summary>
        /// The progress page appears only after UnCombine returns, and WaitUntil waits for Succeed
        /// or Failed; a failed unlink closes the progress page without deleting. The entity is deleted
        /// after the unlink succeeds.
        /// </summary>
        private IEnumerator unbind(PlanetEntity entity)
        {
            yield return Services.PlanetService.Default.UnCombine(entity.Id);
            TTUIPage.ShowPage<UIProgress>();
            yield return new WaitUntil(() => { var state = Services.PlanetService.Default.UnCombineState; return state == ServiceState.Succeed || state == ServiceState.Failed; });
            if (Services.PlanetService.Default.UnCombineState == ServiceState.Failed)
            {
                TTUIPage.ClosePage<UIProgress>();
                yield break;
            }
            yield return Services.EntityService.Default.DeletaEntity(entity);
            TTUIPage.ClosePage<UIProgress>();
        }

        /// <summary>
        /// gotoNext runs in game mode only if the dialog closes with OK.
        /// </summary>
        private void startGame()
        {
            var data = new UIGameDialog.DialogData();
            data.mode = "start";
            data.closeCallback = (bool isOK) =>
            {
                if (isOK)
                {
                    StartCoroutine(gotoNext(true));
                }
            };
            TTUIPage.ShowPage<UIGameDialog>(data);
        }

        private void changeSelect(int index)
        {
            planetList.CallSelect(index);
        }

        /// <summary>
        /// Icon and label are looked up by PlanetKey in SelectItemTemplete's maps. The index
        /// PushItem returns becomes the entity's planetDict key.
        /// </summary>
        private void pushEnity(PlanetEntity planet) {
            var raw = uiObj.IconObjectByName(SelectItemTemplete.IconMap[planet.PlanetKey]);
            var idx = planetList.PushItem(raw, SelectItemTemplete.LabelMap[planet.PlanetKey]);
            planetDict[idx] = planet;
        }

        /// <summary>
        /// Built-in images are pushed in one go, then user planets one per frame. After that the
        /// loader refreshes its planet list, the selection is restored from storage, and the task
        /// field is cleared last.
        /// </summary>
        private IEnumerator refreshPlanetsAsync()
        {
            for (int i = 0; i < paperEntityList.Count; ++i)
            {
                var planet = paperEntityList[i];
                pushEnity(planet);
            }

            var myPlanets = Services.PlanetService.Default.MyPlanets;
            for (int i = 0; myPlanets != null && i < myPlanets.Count; ++i)
            {
                yield return new WaitForEndOfFrame();
                var planet = myPlanets[i];
                pushEnity(planet);
            }
            AssetsLoadManager2.Default.RefreshPlanets();
            // Clearing lastSelectId makes refreshSelect use the saved selection instead of the
            // previous in-memory one.
            lastSelectId = null;
            refreshSelect();
            // Cleared after refreshSelect, so an index change raised during the selection is still
            // deferred and replayed by Update.
            refreshPlanetsTask = null;
        }

        /// <summary>
        /// Clears list and map first, then stops any fill still in progress so that two fills never
        /// interleave their items.
        /// </summary>
        private void refreshPlanets()
        {
            planetList.RemoveAllItem();
            planetDict.Clear();

            if (refreshPlanetsTask != null) {
                StopCoroutine(refreshPlanetsTask);
                refreshPlanetsTask = null;
            }
            refreshPlanetsTask = StartCoroutine(refreshPlanetsAsync());
        }

        /// <summary>
        /// Picks the id in this order: the in-memory selection, then the saved select record, then
        /// the saved image id. It looks the id up among user planets (offset by PlanetIndexBegin)
        /// and then among built-in images. If nothing matches, index 0 is selected.
        /// </summary>
        private void refreshSelect()
        {
            string id = null;
            if (lastSelectId == null)
            {
                var selectRecord = Services.SelectRecordService.Default.Load();
                if (selectRecord != null)
                {
                    id = selectRecord.Id;
                }
                if (id == null)
                {
                    id = Services.SelectRecordService.Default.LoadSelectImage();
                }
            }
            else
            {
                id = lastSelectId;
            }

            if (id != null)
            {
                var planets = Services.PlanetService.Default.MyPlanets;
                if (planets != null)
                {
                    var localIndex = planets.FindIndex(p => { return p.Id == id; });
                    if (localIndex != -1)
                    {
                        changeSelect(PlanetIndexBegin + localIndex);
                        return;
                    }
                }
                var paperIndex = paperEntityList.FindIndex(p => { return p.Id == id; });
                if (paperIndex != -1)
                {
                    changeSelect(paperIndex);
                    return;
                }
            }
            changeSelect(0);
        }

        /// <summary>
        /// lastRefreshId stops the preview from being rebuilt every frame for the same entity.
        /// lastErrorId makes the error tips appear once per failed entity. Refresh resets both.
        /// </summary>
        private string lastRefreshId;
        private string lastErrorId;
        /// <summary>
        /// Called every frame from Update. It does nothing until the entity's assets are complete,
        /// and it shows the error tips once per failed id.
        /// </summary>
        private void refreshShowingPlanet(PlanetEntity planet)
        {
            if (!AssetsLoadManager2.Default.IsComplete(planet.Id))return;
            if (AssetsLoadManager2.Default.IsError(planet.Id))
            {
                if (lastErrorId != planet.Id)
                {
                    onAssetsDownloadFailed(null);
                }
                lastErrorId = planet.Id;
                return;
            }
            if (planet.Id == lastRefreshId) return;
            var template = SelectItemTemplete.TempleteMap[planet.PlanetKey];
            var data = ArDisplayObjectService.GetDataByKey(planet.PlanetKey);
            var matBundleName = Services.AssetBundleService.FileName<Material>(data.assets);
            UnityEngine.Object[] assets;
            if (AssetsLoadManager2.Default.TryGetAsset(planet.Id, matBundleName, out assets))
            {
                // No material is used for Image entities, for "DEFAULT" assets, or when the bundle
                // is empty. In those cases EnterFast receives null.
                var mat = assets != null && assets.Length != 0 && data.type != ArDisplayObjectData.ObjectType.Image && data.assets != "DEFAULT" ? assets[0] as Material : null;
                Scene.EnterFast(template, mat);
            }
            lastRefreshId = CurrentEntity.Id;
        }

        /// <summary>
        /// Handles a scroll index change. While the list is still being built, the call is queued
        /// and replayed once the task ends, because planetDict may not yet hold the index.
        /// </summary>
        private void onIndexChange(int index)
        {
            if (refreshPlanetsTask != null) {
                var delayAction = new DelayAction();
                delayAction.check += () => { return refreshPlanetsTask == null; };
                delayAction.action = () =>
                {
                    onIndexChange(index);
                };
                delayActionList.Add(delayAction);
                return;
            }
            if (planetLoading.IsShowing)
            {
                planetLoading.Close();
            }
            // For the add slot, the preview is cleared, the add texts shown and the selection
            // emptied, so CurrentEntity becomes null.
            if (index == AddIndex)
            {
                imgAdd.gameObject.SetActive(true);
                Scene.ExitFast();
                refreshText(null);
                lastSelectId = null;
            }
            else
            {
                imgAdd.gameObject.SetActive(false);
                var entity = planetDict[index];
                // Re-selecting the same entity keeps its preview and text as they are.
                if (lastSelectId == entity.Id)return;
                lastSelectId = entity.Id;
                Scene.ExitFast();
                refreshText(entity);
                refreshShowingPlanet(entity);
            }
        }

        /// <summary>
        /// Queues the entity under the stopped index with the loader. The add slot and anything
        /// past it are ignored.
        /// </summary>
        private void onScrollStop(int index)
        {
            if (index >= AddIndex)return;
            var entity = planetDict[index];
            AssetsLoadManager2.Default.PushPlanet(entity);
        }

        private void reDownloadPlanet()
        {
            AssetsLoadManager2.Default.Restart(CurrentEntity.Id);
        }

        /// <summary>
        /// The exception is not read; the overlay is closed and the retry tips are shown.
        /// </summary>
        private void onAssetsDownloadFailed(System.Exception e)
        {
            if (planetLoading.IsShowing)
            {
                planetLoading.Close();
            }
            showDownloadErrorTips();
        }

        /// <summary>
        /// Turns off the main camera while this page's own object is shown, and clears all AR
        /// marker datasets.
        /// </summary>
        private void showScene()
        {
            mainCameraObj.GetComponent<Camera>().enabled = false;
            uiObj.gameObject.SetActive(true);
            ARManager.Instance.DestroyAllMarkerDataSet();
        }

        private void hideScene()
        {
            mainCameraObj.GetComponent<Camera>().enabled = true;
            uiObj.gameObject.SetActive(false);
        }

        UnityEngine.Object[] lastSceneObjs;

        /// <summary>
        /// The QR-code view opens only when the OpenId token state is Succeed; otherwise an error
        /// message is shown.
        /// </summary>
        private void gotoQRCodeView()
        {
            if (Services.OpenIdService.Default.TokenState != Services.ServiceState.Succeed)
            {
                MessageService2.Error(TextService.TxtById(67), TextService.TxtById(69));
                return;
            }

            UITransitionMask.Transition(() =>
            {
                hideScene();
                ScanViewController.Default.ShowScanQRCodeView();
            });
        }

        private void showDownloadErrorTips()
        {
            string title = TextService.TxtById(130);
            string subTitle = TextService.TxtById(131);
            // Retry restarts the download of whichever entity is current when the button is
            // pressed.
            System.Action reTry = () =>
            {
                reDownloadPlanet();
            };
            string close = TextService.TxtById(66);
            MessageService2.Error(title, subTitle, reTry, null, close);
        }

        /// <summary>
        /// True while the page is in front; the settings button sets it false. It gates the
        /// Escape-to-quit prompt.
        /// </summary>
        private bool isActive = false;

        /// <summary>
        /// Per frame: drives the loading overlay from the current entity's load progress and, once
        /// loading completes, builds the preview through refreshShowingPlanet.
        /// </summary>
        private void Update()
        {
            if (CurrentEntity == null){
                if (planetLoading.IsShowing) {
                    planetLoading.PlayHide();
                }
            }
            else
            {
                if (AssetsLoadManager2.Default.IsComplete(CurrentEntity.Id))
                {
                    refreshShowingPlanet(CurrentEntity);
                    if (planetLoading.IsShowing)
                    {
                        planetLoading.PlayHide();
                    }
                }
                else
                {
                    if (!planetLoading.IsShowing)
                    {
                        planetLoading.gameObject.SetActive(true);
                    }
                    var progress = AssetsLoadManager2.Default.Progress(CurrentEntity.Id);
                    planetLoading.SetProgress(progress);
                }
            }

            // Entries that fire are only flagged inside the loop and removed afterwards, so the
            // list is not modified while it is enumerated. Each check waits for the fill task to
            // end, so a replayed onIndexChange does not queue itself again.
            if (delayActionList.Count > 0)
            {
                foreach (var delayAction in delayActionList)
                {
                    if (delayAction.Check())
                    {
                        if (delayAction.action != null)
                        {
                            delayAction.action();
                        }
                        delayAction.used = true;
                    }
                }
                delayActionList.RemoveAll(a => a.used);
            }

            if (isActive && Input.GetKeyUp(KeyCode.Escape))
            {
                MessageService2.Warning(TextService.TxtById(85), string.Empty, () =>
                {
                    Application.Quit();
                });
            }
        }

        /// <summary>
        /// Marks the page active, rebuilds the toolbar, and redraws the text for the current
        /// entity. The preview and error markers are reset so they are redone on the next Update.
        /// </summary>
        public override void Refresh()
        {
            isActive = true;
            // Passed to the settings page, which can use it to refresh the fill and rebuild this
            // page.
            System.Action settingCallback = () =>
            {
                UpdateFillStrip();
                Refresh();
            };

            ToolbarService.Show(new ToolbarItemBase[]{
                ToolbarItemFactory.Take<ShopToolbarItem>().SetClickEvent(o=>{
                    var lang = OptionsService.Default.Language.ToLower();
                    var url = "http://shop.example/getit?lang=" + lang;
                    Application.OpenURL(url);
                    var eventKrt = "JumpToShop";
                    var eventType = new Dictionary<string, string>();
                    eventType.Add("lang", lang);
                    UmengBridge.EventWidthAttr(eventKrt, eventType);
                }),
                ToolbarItemFactory.Take<AddToolbarItem>().SetClickEvent(o=>{
                    gotoQRCodeView();
                }),
                ToolbarItemFactory.Take<SettingsToolbarItem>().SetClickEvent(delegate(object o) {
                    UITransitionMask.Transition(() =>
                    {
                        ShowPage<UISettings>(settingCallback);
                        isActive = false;
                    });
                })
            },
            Toolbar3.Style.Text);

            if (CurrentEntity == null)
            {
                hideText();
            }
            else
            {
                refreshText(CurrentEntity);
            }
            lastRefreshId = null;
            lastErrorId = null;
        }

        public override void Active()
        {
            base.Active();
            UmengBridge.BeginPageView("UISelectTarget");
            // Showing the page disables the main camera; WillHide below turns it back on.
            showScene();
        }

        public override void WillHide()
        {
            base.WillHide();
            UmengBridge.EndPageView("UISelectTarget");
            hideScene();
        }

        public override void Hide()
        {
            base.Hide();
        }

        /// <summary>
        /// Returns early when no dynamic font is available. The title is left alone because the
        /// layout methods set its font themselves.
        /// </summary>
        public override void RefreshTextFont()
        {
            var font = Services.FontService.GetDynamicFont();
            if (font == null)return;
            inputName.textComponent.font = font;
            txtInfo1.font = font;
            txtInfo2.font = font;
            txtInfo3.font = font;
            txtInfo4.font = font;
            txtSubtitle.font = font;
            txtDescription.font = font;
            txtAddDesc.font = font;
        }
    }
}
