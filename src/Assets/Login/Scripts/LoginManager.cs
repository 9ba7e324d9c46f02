/*
 * Drives the login scene. On start it runs a timed fake progress bar, then logs in without user
 * input using the account type saved in local settings. It publishes a login request and handles
 * the response payloads from the message bus. Success stores the account type, records a new
 * client version, requests bonus, piggy bank and rank data, and moves to the lobby. Guest failures
 * are retried up to a fixed limit. Facebook failures open an error dialog at once, and dismissing
 * that dialog resets the account manager and restarts login through Initialize.
 */
using System;
using System.Collections;
using System.Globalization;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Interfaces;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Responses;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.Notifications;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Logger;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Modularity;

using UnityEngine;

namespace cyreno.SlotsClub.Assets.Login.Scripts {
    public class LoginManager : SceneManagerBase {
        /// <summary>
        /// Each failure raises the counter, and the error dialog opens once it reaches this value,
        /// so a guest login is tried five times in all.
        /// </summary>
        private const int MaxLoginReties = 5;
        /// <summary>
        /// Bounds for the randomly chosen fake loading duration; each new login round picks a value
        /// in this range, for example 4.7 seconds.
        /// </summary>
        private const float FakeMinLoadingTimeSecs = 4f;
        private const float FakeMaxLoadingTimeSecs = 6f;
        public GameObject LoginGuestBtn;
        public GameObject LoginFacebookBtn;

        private IDelegateCommand _guestCommand;
        private IDelegateCommand _facebookCommand;
        private AccountType _pendingAccountType;
        private bool _isLoginInProgress;
        private int _loginRetryCount;
        /// <summary>
        /// Time the fake progress bar takes to reach 1; it stays 5 seconds until
        /// InitFakeLoadingParams picks a random value.
        /// </summary>
        private float _fakeLoadingTimeSecs = 5f;
        private float _fadeTime;
        /// <summary>
        /// Seconds accumulated by FakeLoading; it is reset only at the start of a login round, so
        /// retries keep the bar moving instead of restarting it.
        /// </summary>
        private float _fakeLoadingTimer;
        /// <summary>
        /// The error dialog this class opened last, kept so its result payload can be matched by
        /// reference.
        /// </summary>
        private ErrorOpenDialogPayload _errorDialogPayload;
        private ErrorOpenDialogPayload _retryConnectionDialogPayload;
        private UnityAnimationHelper _releaseNotesAnim;

        protected override void Awake() {
            base.Awake();

            IConfigurationManager configurationManager = Resolve<IConfigurationManager>();
            var animationTimeDictionary = configurationManager.ConfigurationData.AppGraphicParameters.AnimationTimeParameters;
            // The fade time is the named entry in the configured animation times dictionary.
            _fadeTime = animationTimeDictionary.AnimationTimesByName["SceneTransitionFade"];

            HandleMetricsInitialization();
        }

        #region Event Handler

        public override void Subscribe() {
            base.Subscribe();

            // Login responses and both error payloads all end in HandleLoginResponse, so the retry
            // logic sits in one place.
            Subscribe<LoginResponsePayload>(HandleLoginResponse);
            Subscribe<LoginEventPayload>(OnLoginError);
            Subscribe<AuthEventPayload>(OnAuthError);
            Subscribe<LoginWarningResultPayload>(OnLoginWarningResult);
        }

        #endregion

        #region Overrides

        protected override void OnEnable() {
            base.OnEnable();

            Publish(new SidePanelSwitchPayload(GameState.Login));
        }

        protected override void Start() {
            base.Start();

            // The fake progress bar runs apart from the real login and only reads the timer and
            // duration fields that the login methods reset.
            StartCoroutine(FakeLoading());
        }

        #endregion

        /// <summary>
        /// Button handlers reset the retry counter, so a manual attempt starts a new round with a
        /// fresh fake loading duration.
        /// </summary>
        private void OnGuestLoginButton() {
            _loginRetryCount = 0;
            OnGuestLogin();
        }

        private void OnFacebookLoginButton() {
            _loginRetryCount = 0;
            OnFacebookLogin();
        }

        private void OnEnableButtons(bool isEnabled) {
            _guestCommand.IsEnabled = isEnabled;
            _facebookCommand.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Starts a login round; it is also called again after a canceled login and after the error
        /// dialog closes. It clears user data and the retry count, settles the account type, then
        /// logs in without user input.
        /// </summary>
        public override void Initialize() {
            if (Application.isEditor) {
                IConfigurationManager configManager = Resolve<IConfigurationManager>();
                if (configManager.ConfigurationData.AppConfigParameters.DebugParameters.IsSandbox) {
                    // fbLogin automatically for easier development in Unity Editor Play Mode
                    ILocalDataSettings localDataSettings = Resolve<ILocalDataSettings>();
                    localDataSettings.AccountType = AccountType.Facebook;
                }
            }

            _loginRetryCount = 0;

            IUserData userData = Resolve<IUserData>();
            userData.Reset();

            IAccountManager accountManager = Resolve<IAccountManager>();
            // A pending Facebook relogin writes the Facebook type into local settings, and the
            // flag is cleared so the request takes effect only once.
            if (accountManager.IsReloginToFacebook) {
                ILocalDataSettings localDataSettings = Resolve<ILocalDataSettings>();
                localDataSettings.AccountType = AccountType.Facebook;
                accountManager.IsReloginToFacebook = false;
            }
            SeamlessLogin();
        }

        private bool SeamlessLogin() {
            ILocalDataSettings localDataSettings = Resolve<ILocalDataSettings>();
            AccountType accountType = localDataSettings.AccountType;

            bool result = false;
            // Guest is also the fallback for any unlisted account type; both branches set the
            // result to true.
            switch (accountType) {
                case AccountType.Guest:
                default:
                    result = true;
                    OnGuestLogin();
                    break;

                case AccountType.Facebook:
                    result = true;
                    OnFacebookLogin();
                    break;
            }
            return result;
        }

        private void OnGuestLogin() {
            SetViewLoadingState(true);
            _pendingAccountType = AccountType.Guest;
            InitFakeLoadingParams();
            Publish(new LoginRequestSocialPayload(AccountType.Guest));
        }

        /// <summary>
        /// Returns early during retries, so the timer and duration chosen on the first attempt
        /// carry over and the bar does not jump back.
        /// </summary>
        private void InitFakeLoadingParams() {

            if (_loginRetryCount > 0) {
                return;
            }

            _isLoginInProgress = true;
            _fakeLoadingTimer = 0;
            _fakeLoadingTimeSecs = UnityEngine.Random.Range(FakeMinLoadingTimeSecs, FakeMaxLoadingTimeSecs);
        }

        private void OnFacebookLogin() {
            SetViewLoadingState(true);
            _pendingAccountType = AccountType.Facebook;
            InitFakeLoadingParams();
            Publish(new LoginRequestSocialPayload(AccountType.Facebook));
        }

        private void OnLoginError(LoginEventPayload loginEventPayload) {
            // Login and auth errors are turned into a response built from false and two empty
            // strings and go through HandleLoginResponse.
            HandleLoginResponse(new LoginResponsePayload(false, string.Empty, string.Empty));
        }

        private void OnAuthError(AuthEventPayload authEventPayload) {
            HandleLoginResponse(new LoginResponsePayload(false, string.Empty, string.Empty));
        }

        private void HandleLoginResponse(LoginResponsePayload loginResponsePayload) {
            // Three outcomes: a cancel falls back to guest and restarts the round, success
            // finishes the login, and anything else counts as a failed attempt.
            if (loginResponsePayload.IsLoginCanceled) {
                LogHelper.Log(LogOperationType.Connectivity, "Login canceled", LogTarget.Console);

                var localDataSettings = Resolve<ILocalDataSettings>();
                localDataSettings.AccountType = AccountType.Guest;

                Initialize();
            }
            else if (loginResponsePayload.IsLoginOk) {

                ILocalDataSettings localDataSettings = Resolve<ILocalDataSettings>();
                localDataSettings.AccountType = _pendingAccountType;

                bool isNewVersion = localDataSettings.IsNewVersion();
                if (isNewVersion) {
                    IConfigurationManager configurationManager = Resolve<IConfigurationManager>();
                    float clientVersion = configurationManager.ConfigurationData.AppConfigParameters.ClientVersion;
                    // Stored with the invariant culture so that, for example, 1.5 is written as
                    // "1.5" and never "1,5" on comma-decimal locales.
                    localDataSettings.LastClientVersion = clientVersion.ToString(CultureInfo.InvariantCulture);
                }
                LogHelper.Log(LogOperationType.Trace,
                              string.Format("Logged In successfully to [{0}]", localDataSettings.AccountType),
                              LogTarget.Console | LogTarget.File);

                // Clearing the flag and publishing progress 1 completes the loader bar before the
                // lobby transition.
                _isLoginInProgress = false;

                Publish(new UpdateLoaderProgressPayload(1, ProgressSource.Login));
                TraceLogger.Default.SendLogToServer();

                // Request hourly
                GetHourlyBonusNetCommand.GetHourlyBonus();
                GetPiggyBankNetCommand.GetPiggyBank();

                Publish(new TransitionToLobbyPayload(LoaderType.Particle, true));

                HandleNotificationService();
                HandleLoyaltyProgram();
            }
            else {
                // Guest example: failures raise the count to 1, 2, 3 and 4, each followed by a
                // retry; the fifth failure reaches MaxLoginReties and opens the error dialog.
                _loginRetryCount++;

                if (_loginRetryCount >= MaxLoginReties) {
                    LoginFailedOperation();

                    return;
                }

                LogHelper.LogError(LogOperationType.Connectivity,
                                   string.Format("Login to {0} failed! retrying... (retry number {1})", _pendingAccountType,
                                                 _loginRetryCount),
                                   LogTarget.Console | LogTarget.File);

                // Only guest logins are retried automatically; Facebook and any other type go
                // straight to the error dialog.
                switch (_pendingAccountType) {
                    case AccountType.Guest:
                        OnGuestLogin();
                        break;

                    case AccountType.Facebook:
                    default:
                        LoginFailedOperation();
                        break;
                }
            }
        }

        private void HandleLoyaltyProgram() {
            RankNetCommand.RequestRankStatus();
            RankNetCommand.RequestRankLadder();
        }

        /// <summary>
        /// Runs from Awake, so each time this scene loads, any metrics object that Resolve returns
        /// is unregistered and a new MetricsData is registered in its place.
        /// </summary>
        private void HandleMetricsInitialization() {
            IMetricsData metricsData = Resolve<IMetricsData>();
            bool isMetricsDataAlreadyRegistered = metricsData != null;
            if (isMetricsDataAlreadyRegistered) {
                IocManager.Unregister<IMetricsData>();
            }
            metricsData = new MetricsData();
            IocManager.Register<IMetricsData>(metricsData);
        }

        private void HandleNotificationService() {
            INotificationManager notificationManager = Resolve<INotificationManager>();
            // Without a notification manager this step is skipped.
            if (notificationManager == null) {
                return;
            }
            IUserData userData = Resolve<IUserData>();
            notificationManager.StoreUserData(userData.UserId, userData.SignatureId);
            notificationManager.LoginComplete();
        }

        private void LoginFailedOperation() {
            // The result handler is subscribed for each dialog and removed once that dialog's own
            // result arrives.
            Subscribe<ErrorDialogResultPayload>(OnErrorDialogDismissExecution);

            _errorDialogPayload = new ErrorOpenDialogPayload(DialogPriority.High,
                                                             "Oops",
                                                             "Something went wrong",
                                                             "(1002)",
                                                             "Don’t worry, please try back later.",
                                                             "Retry");

            Publish<BaseOpenDialogPayload>(_errorDialogPayload);
            LogHelper.LogError(LogOperationType.Connectivity,
                               "Couldn't login",
                               LogTarget.Console | LogTarget.File);
            LogHelper.LogCriticalClientError(LogOperationType.Connectivity.ToString(), "Couldn't login", string.Empty);
            // Hides all loaders, ending the loading view that each login attempt shows.
            SetViewLoadingState(false);
        }

        private void OnErrorDialogDismissExecution(ErrorDialogResultPayload errorDialogResultPayload) {
            // Results from other error dialogs are ignored by comparing the payload reference with
            // the one this class opened.
            if (!ReferenceEquals(errorDialogResultPayload.ErrorDialogPayload, _errorDialogPayload)) {
                return;
            }
            _errorDialogPayload = null;
            Unsubscribe<ErrorDialogResultPayload>(OnErrorDialogDismissExecution);
            OnErrorDialogDismiss();
        }

        /// <summary>
        /// Starts a new login for the warning's account type without resetting the retry counter;
        /// other types are ignored.
        /// </summary>
        private void OnLoginWarningResult(LoginWarningResultPayload loginWarningResultPayload) {
            switch (loginWarningResultPayload.AccountType) {
                case AccountType.Guest:
                    OnGuestLogin();
                    break;

                case AccountType.Facebook:
                    OnFacebookLogin();
                    break;
            }
        }

        private void OnErrorDialogDismiss() {
            // The account manager is reset before Initialize starts a new login round.
            Publish(new ResetAccountManagerPayload());
            Initialize();
        }

        private void SetViewLoadingState(bool isLoading) {
            if (isLoading) {
                // The loading view is a progress bar starting at 0; turning it off hides every
                // loader type.
                int fromValue = 0;
                Publish(new ShowLoaderPayload(LoaderType.ProgressBar, true, true, fromValue));
            }
            else {
                Publish(new ShowLoaderPayload(LoaderType.All, false));
            }
        }

        private IEnumerator HideLoadingScreen() {
            Publish(new ShowLoaderPayload(LoaderType.All, false));

            yield return new WaitForSeconds(_fadeTime);
        }

        #region Fake Loading

        /// <summary>
        /// Progress is timer divided by duration, stepped by the frame delta read once when the
        /// coroutine starts. For example, with a 0.02 second step and a 5 second duration, about
        /// 250 updates bring progress to 1 and the loop ends.
        /// </summary>
        private IEnumerator FakeLoading() {
            float progress = 0;
            float timeDelta = Time.deltaTime;

            while (progress < 1) {
                yield return new WaitForSeconds(timeDelta);

                _fakeLoadingTimer += timeDelta;
                progress = _fakeLoadingTimer / _fakeLoadingTimeSecs;

                Publish(new UpdateLoaderProgressPayload(progress, ProgressSource.Login));
            }
        }

        #endregion
    }
}
