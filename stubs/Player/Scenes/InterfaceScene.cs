// Stand-in for the engine's scene file of "Interface": the menu with its canvases, activity entries, chapter buttons and links.
using SelbeRio.Common;
using SelbeRio.Interface;
using SelbeRio.Interface.UI;
using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class InterfaceScene
    {
        [Scene("Interface")]
        private static void Build()
        {
            MainCamera().gameObject.AddComponent<EDUCam>();
            Obj("CustomInterface").AddComponent<CustomInterface>();

            // Chapter 1: sprite entries whose child 0 is the normal state and child 1 the hover state.
            for (int i = 1; i <= 8; i++)
            {
                GameObject entry = Obj("cap1_" + i, null, -7 + (i - 1) * 2, 1);
                entry.AddComponent<BoxCollider2D>();
                Sprite("normal", entry.transform, 0, 0, 1, false);
                Sprite("over", entry.transform, 0, 0, 1, false).SetActive(false);
                entry.AddComponent<CustomInterfaceButton>();
            }
            // Chapter 2: UI Buttons with an Image child.
            for (int i = 1; i <= 7; i++)
            {
                Button entry = UIButton("cap2_" + i, null);
                entry.transform.localPosition = new Vector3(-6 + (i - 1) * 2, -1, 0);
                Obj("icon", entry.transform).AddComponent<Image>();
                entry.gameObject.AddComponent<CustomInterfaceButton>();
            }
            // One chapter button per chapter of the play list.
            JSONNode playList = JSONNode.Parse(Resources.Load<TextAsset>("ActionList").text);
            for (int i = 0; i < playList["chapters"].Count; i++)
            {
                Add<CapButton>(Sprite("capitol" + (i + 1), null, -1 + i * 2, -2.5f, 1), ("chapterIndex", i));
            }

            GameObject settingsCanvas = CanvasRoot("SettingsCanvas");
            Transform s = settingsCanvas.transform;
            Add<SettingsCanvas>(settingsCanvas, ("qualityText", UIText("qualityText", s)),
                ("qualityButtons", new[] { UIButton("qualityDown", s), UIButton("qualityUp", s) }),
                ("applyButton", UIButton("settingsApply", s)), ("closeButton", UIButton("settingsClose", s)),
                ("sfxVolumeSlider", Obj("sfxSlider", s).AddComponent<Slider>()),
                ("voiceVolumeSlider", Obj("voiceSlider", s).AddComponent<Slider>()));

            GameObject cuprinsCanvas = CanvasRoot("cuprins");
            Add<CuprinsCanvas>(cuprinsCanvas, ("closeButton", UIButton("cuprinsClose", cuprinsCanvas.transform)));

            GameObject buyBox = CanvasRoot("BuyBox");
            GameObject question = Obj("questionPanel", buyBox.transform);
            GameObject code = Obj("codePanel", buyBox.transform);
            GameObject error = Obj("errorPanel", buyBox.transform);
            // The error text sits on the box itself: the local errors show beside the code panel, the refusal beside the error panel.
            Add<BuyBox>(buyBox, ("questionPanel", question), ("codePanel", code), ("errorPanel", error),
                ("closeButton", UIButton("buyClose", buyBox.transform)), ("buyButton", UIButton("buy", question.transform)),
                ("showActivateButton", UIButton("showActivate", question.transform)),
                ("activateButton", UIButton("activate", code.transform)), ("errPanelOkButton", UIButton("errorOk", error.transform)),
                ("codeInputField", Obj("codeField", code.transform).AddComponent<TMP_InputField>()),
                ("activateErrorText", Obj("errorText", buyBox.transform).AddComponent<TextMeshProUGUI>()),
                ("buyBoxVersion", "1.0.0"));

            GameObject messageBox = CanvasRoot("MessageBox");
            Transform m = messageBox.transform;
            Add<MessageBox>(messageBox, ("yesButton", UIButton("yes", m)), ("noButton", UIButton("no", m)),
                ("okButton", UIButton("ok", m)), ("textField", UIText("messageText", m)));

            GameObject versionIndicator = Sprite("versionIndicator", null, -7, 4, 2);
            versionIndicator.SetActive(false);
            Add<MainInterface>(Obj("MainInterface"), ("cuprinsButton", Sprite("cuprinsButton", null, 4, 4, 2)),
                ("settingsButton", Sprite("settingsButton", null, 0, 4, 2)), ("buyButton", Sprite("buyButton", null, -4, 4, 2)),
                ("settingsCanvas", settingsCanvas.GetComponent<SettingsCanvas>()), ("cuprinsCanvas", cuprinsCanvas.GetComponent<CuprinsCanvas>()),
                ("buyBox", buyBox.GetComponent<BuyBox>()), ("messageBox", messageBox.GetComponent<MessageBox>()),
                ("versionIndicator", versionIndicator), ("interfaceSounds", Clips("titlu")));

            // Says its own name, the clip "titlu" of the interface sounds, while the pointer is on it.
            Sprite("titlu", null, 0, -4, 2).AddComponent<NameSayer>();
            Sprite("playStore", null, 7, -4, 2).AddComponent<PlayStoreButton>();
            TextMeshProUGUI support = Obj("supportText", null, -7, -4).AddComponent<TextMeshProUGUI>();
            support.text = "Asistență: <link=\"SUPPORT_LINK_ID\">publisher.example</link>";
            support.gameObject.AddComponent<TMPLinkHandler>();
        }

        /// <summary>An inactive canvas root: each opens by its own Activate.</summary>
        private static GameObject CanvasRoot(string name)
        {
            GameObject go = Obj(name);
            go.AddComponent<Canvas>();
            go.SetActive(false);
            return go;
        }
    }
}
