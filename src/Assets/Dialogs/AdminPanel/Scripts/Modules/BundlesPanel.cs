/*
 * Admin module for the bundle manager. Start fits the scroll views, copies the manager's
 * UseBundles and UseTestBundles flags into the toggles, shows the resolution label and applies the
 * timeout field. Update rebuilds the per-bundle status text and the cache size on every frame. The
 * public methods serve as UI handlers that write the toggles and the timeout into the manager,
 * clear the cache or start downloading all bundles. The manager is found by scene object name on
 * first use, and the resolution helper comes from the IoC container.
 */
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Bundles;
using BRIRENEX.Common.Modularity;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

namespace cyreno.SlotsClub.Assets.Dialogs.AdminPanel.Scripts.Modules
{
    public class BundlesPanel : BaseAdminModule
    {
        public GameObject ScrollView;
        public GameObject ScrollViewContent;

        public Toggle UseBundlesToggle;
        public Toggle UseTestBundlesToggle;

        public Text BundlesResolutionLabel;
        public Text CacheTakenLabel;
        public Text BundlesStatusLabel;

        public InputField TimeoutInput;

        private IResolutionHelper _resolutionHelper;
        private string _currentBundlesResolution;
        private string _currentCacheTaken;
        private string _currentTimeout;
        private BundleManager _bundleManager;

        /// <summary>
        /// If no object named "BundleManager" exists, GameObject.Find returns null and GetComponent
        /// throws NullReferenceException; the setter lets a caller supply the manager directly.
        /// </summary>
        public BundleManager BundleMan
        {
            get
            {
                if (_bundleManager == null)
                {
                    _bundleManager = GameObject.Find("BundleManager").GetComponent<BundleManager>();
                }
                return _bundleManager;
            }
            set
            {
                _bundleManager = value;
            }
        }

        public IResolutionHelper ResolutionHelp
        {
            get
            {
                if (_resolutionHelper == null)
                {
                    _resolutionHelper = IocManager.Default.Resolve<IResolutionHelper>();
                }
                return _resolutionHelper;
            }
            set
            {
                _resolutionHelper = value;
            }
        }

        protected override void Start()
        {
            base.Start();
            FitToParent(ScrollView);
            FitToParent(ScrollViewContent);

            // Assigning isOn raises the toggle's onValueChanged event when the value actually
            // changes.
            UseBundlesToggle.isOn = BundleMan.UseBundles;
            UseTestBundlesToggle.isOn = BundleMan.UseTestBundles;
            UpdateBundlesResolution();
            UpdateBundlesTimeout();
        }

        /// <summary>
        /// Every frame rebuilds the whole status string and re-reads Caching.spaceOccupied.
        /// </summary>
        private void Update()
        {
            UpdateBundleStatusLabel();
            UpdateCacheTaken();
        }

        private void UpdateBundleStatusLabel()
        {
            // While bundles are off, nothing is written, so the label keeps its last text.
            if ( ! BundleMan.UseBundles)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();

            foreach (var bundleData in BundleMan.BundlesList)
            {
                // Each bundle gets one summary line followed by one line per file; p0 formats a
                // 0–1 fraction as a whole percentage, so 0.42 becomes roughly "42%" depending on
                // the culture.
                string idLine = "id: " + bundleData.Key + " progress: " + bundleData.Value.GetTotalProgress().ToString("p0") + " state: " + bundleData.Value.GetState();
                sb.AppendLine(idLine);
                foreach (var fileData in bundleData.Value.Files)
                {
                    var progress = (fileData).Progress.ToString("p0");
                    var line = fileData.FileName + " " + fileData.FileType;
                    sb.AppendLine(line + " " + progress);
                }
            }
            BundlesStatusLabel.text = sb.ToString();
        }

        private void UpdateCacheTaken()
        {
            // SizeSuffix turns the byte count into text, so 1536 bytes shows as "1.5 KB".
            _currentCacheTaken = SizeSuffix(Caching.spaceOccupied);
            CacheTakenLabel.text = _currentCacheTaken;
        }

        private void UpdateBundlesResolution()
        {
            switch (ResolutionHelp.GetResolutionType())
            {
                case SupportedResolution.SD:
                    _currentBundlesResolution = "SD";
                    break;
                case SupportedResolution.HD:
                    _currentBundlesResolution = "SD";
                    break;
                case SupportedResolution.SuperHD:
                    _currentBundlesResolution = "HD";
                    break;
                case SupportedResolution.Unknown:
                    _currentBundlesResolution = "SD";
                    break;
            }
            // A value outside the four cases keeps the previous label text, which is null on the
            // first call.
            BundlesResolutionLabel.text = _currentBundlesResolution;
        }

        public void UseBundles(bool use)
        {
            BundleMan.UseBundles = use;
        }

        public void UseTestBundles(bool use)
        {
            BundleMan.UseTestBundles = use;
        }

        /// <summary>
        /// Unity's cache is cleared first, and then the manager is told to drop its assets.
        /// </summary>
        public void CleanBundlesCache()
        {
            Caching.CleanCache();
            BundleMan.ClearAllAssets();
        }

        public void DownloadAll()
        {
            BundleMan.StartDownlodAll();
        }

        /// <summary>
        /// Uses float.TryParse with the current culture. Empty or unparseable text leaves TimeOut
        /// unchanged, and the field is always rewritten from the manager, so an entry of "abc" with
        /// a TimeOut of 30 snaps back to "30".
        /// </summary>
        public void UpdateBundlesTimeout()
        {
            float f;
            if (float.TryParse(TimeoutInput.text, out f))
            {
                BundleMan.TimeOut = f;
            }
            _currentTimeout = BundleMan.TimeOut.ToString();
            TimeoutInput.text = _currentTimeout;
        }
    }
}
