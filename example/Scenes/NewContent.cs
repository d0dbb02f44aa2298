// Resources "NewContentController" (J18): the windows that show what a mission result unlocked,
// a new airplane (NewAirplane) and new missions (NewMission), each closed with its OkButton.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the NewContentController prefab as a canvas that holds the controller; both
        /// windows get the shared title, message and OK layout from NewContentWindow, and then each
        /// adds its own stage objects under Content.
        /// </summary>
        static GameObject NewContentPrefab()
        {
            Transform root = Canvas("NewContentController");
            NewContentController controller = root.gameObject.AddComponent<NewContentController>();
            controller.contentController = GameContent();

            NewAirplane airplane = NewContentWindow<NewAirplane>("NewAirplaneWindow", root);
            airplane.airplaneObj = new GameObject("AirplaneStage");
            // Parenting with worldPositionStays false keeps the stage at Content's origin, and the
            // stage lives under Content, so it is shown and hidden along with Content.
            airplane.airplaneObj.transform.SetParent(airplane.contentObj.transform, false);
            Animation anim = airplane.airplaneObj.AddComponent<Animation>();
            // Each clip is added under the same name it was created with: airplaneArrive is 1
            // second long and airplaneIdle is 2 seconds.
            anim.AddClip(AnimationClip.WithLength("airplaneArrive", 1f), "airplaneArrive");
            anim.AddClip(AnimationClip.WithLength("airplaneIdle", 2f), "airplaneIdle");
            controller.airplaneWindow = airplane;

            NewMission mission = NewContentWindow<NewMission>("NewMissionWindow", root);
            mission.missionObj = new GameObject("MissionThumbnail");
            // The thumbnail gets a MeshRenderer with no mesh or material assigned here.
            mission.missionObj.AddComponent<MeshRenderer>();
            mission.missionObj.transform.SetParent(mission.contentObj.transform, false);
            mission.earth = new GameObject("Earth").transform;
            mission.earth.SetParent(mission.contentObj.transform, false);
            mission.animationDuration = 0.6f;
            controller.missionWindow = mission;
            return root.gameObject;
        }

        /// <summary>A window on the new UI: its Content (title, message, OkButton) shows while it is up.</summary>
        static T NewContentWindow<T>(string name, Transform parent) where T : NewContentWindow
        {
            // Ui adds a RectTransform, and the window component goes on that same object; Content
            // is created as its child.
            GameObject go = Ui(name, parent).gameObject;
            T window = go.AddComponent<T>();
            window.ignoreOldUI = true;
            window.waitToActivate = 1f;
            window.contentObj = Ui("Content", go.transform).gameObject;
            window.titleTxt = Label("Title", window.contentObj.transform, "");
            window.messageTxt = Label("Message", window.contentObj.transform, "");
            // OK is wired to this window's own ButtonAction rather than to the controller, so each
            // window answers its own button.
            Press("OkButton", window.contentObj.transform, "OK", window.ButtonAction);
            return window;
        }
    }
}
