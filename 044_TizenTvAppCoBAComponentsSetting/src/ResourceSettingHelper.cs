/*
 * Resolves localized text and asset paths for the setting tiles. Text reads the menu language on
 * each call, makes sure that culture's text resource DLL has been loaded into the default load
 * context, then looks the SID up in the shared ResourceManager; dllCultures records loaded
 * cultures so each DLL is loaded once. BASE_PATH is computed from the package path on first use
 * and cached, and Prepare only forces that first computation. Text throws rather than return
 * empty, so every Data and Text caller fails loudly on a missing SID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Loader;
using Tizen.TV.Application.Utility;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.UIFW.UIConfig;

/**
 * @file ResourceSettingHelper.cs
 * @brief ResourceSettingHelper Class
 * */
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /**
     * @brief 셋팅 메뉴 자원 정보를 UI에 전달하기 위한 헬퍼 클래스.
     */
    public static class ResourceSettingHelper
    {
        // 언어 변경시 Reload 가능성이 있어 자원을 모두 추가하기 어려움.
        private static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceSetting.resources.dll";
        /// <summary>
        /// Holds culture names whose DLL loaded without error; a culture is added only after a
        /// successful load, so a failed culture is tried again on the next Text call.
        /// </summary>
        private static List<string> dllCultures = new List<string>();

        public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.setting";
        private static string basePath = null;
        public static string BASE_PATH
        {
            get
            {
                // The package path lookup runs once; later reads return the cached string.
                if (basePath == null)
                {
                    basePath = PackageManagerAgent.GetInstance().Path(PACKAGE_ID) + "/shared/res/";
                    FSLogger.DebugC("[%s1] Base Path : [%s2]", PACKAGE_ID, basePath);
                }
                return basePath;
            }
        }

        /**
         * @brief ResourceSetting 초기 설정
         *
         * @return void 반환값은 없음.
         */
        public static void Prepare()
        {
            // Reading BASE_PATH here triggers its lookup and caches it.
            FSLogger.DebugC("ResourceSetting BasePath: %s1", BASE_PATH);
        }

        //multilingual : String Resource load from external dll
        /**
         * @brief 텍스트를 자원을 조회하고, 다국어 지원 함수
         * @param propertyName 조회하려는 텍스트의 SID
         *
         * @return 번역된 string 값
         */
        public static string Text(string propertyName)
        {
            FSLogger.DebugC("Ver.2");

            if (string.IsNullOrEmpty(propertyName))
            {
                throw new Exception("propertyName should not null or empty");
            }

            string menuLanguage = Singleton<MenuLanguageUtil>.GetInstance().MenuLanguage();
            FSLogger.DebugC("menuLanguage: %s1", menuLanguage);

            // If the conversion yields null, the ResourceManager lookup below falls back to the
            // current UI culture.
            CultureInfo cultureInfo = LanguageUtil.ConvertTizenLocaleToCultureInfo(menuLanguage);
            FSLogger.DebugC("cultureInfo: %s1",
                cultureInfo != null ? cultureInfo.ToString() : null);

            // Runs before the lookup so the culture's resource DLL is loaded into the default
            // context first; failures inside are logged and swallowed, so the lookup still
            // proceeds.
            LoadTextResourceByCultureInfo(menuLanguage);

            string resultText = "";
            try
            {
                resultText = Tv.App.CoBA.Text.Setting.Resources.ResourceManager.GetString(propertyName, cultureInfo);
                FSLogger.DebugC(" %s1 - %s2 : %s3",
                    cultureInfo != null ? cultureInfo.ToString() : null,
                    propertyName, resultText);
            }
            catch (Exception e)
            {
                // A lookup exception is logged and leaves resultText empty, which the check below
                // turns into a thrown exception.
                FSLogger.Exception(e);
            }

            if (string.IsNullOrEmpty(resultText))
            {
                throw new Exception("result should not null or empty");
            }

            return resultText;
        }

        private static void LoadTextResourceByCultureInfo(string menuLanguage)
        {
            try
            {
                string culture = LanguageUtil.ConvertTizenLocaleToDotnetLocale(menuLanguage);

                if (dllCultures.Contains(culture))
                {
                    FSLogger.DebugC("[%s1] resource already loaded", culture);
                    return;
                }

                // The DLL is expected in a folder named after the .NET culture under BASE_PATH,
                // with the fixed file name TEXT_RESOURCE_LOCAL_DLL.
                string culturePath = BASE_PATH + "/" + culture + "/";
                FSLogger.DebugC("Load dll path : %s1", culturePath);

                var loadFrom = AssemblyLoadContext.Default.LoadFromAssemblyPath(
                    culturePath + TEXT_RESOURCE_LOCAL_DLL);

                if (loadFrom == null)
                {
                    FSLogger.ErrorC("Failed LoadFromAssemblyPath");
                    return;
                }

                FSLogger.ErrorC(loadFrom.FullName);
                dllCultures.Add(culture);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /**
         * @brief 에셋별 Path를 생성 하는 함수
         *
         * @return 자원의 전체 경로
         */
        public static string GetPrincipleFluxPath(string image)
        {
            return ResourceUtility.GetCommonResourcePath(image, ResourceUtility.ResourceSizes.High);
        }

        /**
         * @brief SettingMenu 자원에 대한 Path를 반환하는 함수
         *
         * @return SettingMenu 자원에 대한 Path
         */
        public static string GetResourcePath(string image)
        {
            return ResourceUtility.GetResourcePath(PACKAGE_ID, image);
        }
    }
}
