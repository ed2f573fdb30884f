using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class ZZFarmDiag : GameTest
    {
        private readonly ITestOutputHelper o;
        public ZZFarmDiag(ITestOutputHelper o) { this.o = o; }

        [Fact]
        public void DiagTap()
        {
            Environment.SetEnvironmentVariable("GAME_DATA", DataFolder);
            System.IO.Directory.CreateDirectory(DataFolder);
            PlayerPrefs.SetInt("launchCount", 1);
            PlayerPrefs.Save();
            Launch();
            RunUntil(() => SceneManager.GetActiveScene().name == "Map" && MapEngine.Instance != null && MapEngine.Instance.Map != null, 120f);
            FrameDriver.RunSeconds(5f);
            MapItemView farm = null;
            foreach (MapItemView v in MapEngine.Instance.getItemsOfType((int)FACTORY_TYPE.FARM).Values) { farm = v; break; }
            o.WriteLine("farm " + farm.name + " pos " + farm.transform.position + " state " + farm.Item.State + " tag " + farm.gameObject.tag + " active " + farm.gameObject.activeInHierarchy);
            o.WriteLine("cam " + Camera.main.transform.position + " size " + Camera.main.orthographicSize + " ccmain " + (CameraController.mainCamera == Camera.main));
            foreach (var c in new[]{farm.GetComponent<Collider2D>()}) o.WriteLine("coll " + c.GetType().Name + " en " + c.enabled + " layer " + farm.gameObject.layer);
            o.WriteLine("Scrolling " + CameraController.Scrolling + " moveCamera " + CameraController.moveCamera + " isMoving " + CameraController.isMoving + " mode " + MapEngine.Instance.MapMode + " todo " + MapEngine.Instance.isShowingHelpForToDo() + " demandHelp " + MapDemandGenerationUnit.isMapDemandHelpActive + " mike " + MapDemandGenerationUnit.isMikeHelpActive + " seller " + SellerManagement.isShowingSellerHelp + " mall " + MallUpgrader.isShowingHelp + " cream " + MapEngine.isCreateCreamFtueShow);
            o.WriteLine("helpComplete " + Singleton<FtueManager>.Instance.isHelpComplete() + " uiactive " + UIManager.isUIActive + " moveAfter " + MapItemView.moveCameraEnabledAfterClick);
            Vector3 point = Camera.main.WorldToScreenPoint(farm.transform.position);
            o.WriteLine("screen " + point);
            Input.HostTap(new Vector2(point.x, point.y));
            FrameDriver.Step();
            o.WriteLine("after down: moveCamera " + CameraController.moveCamera + " clicked " + (CameraController.clickedItemView != null));
            FrameDriver.Step();
            o.WriteLine("after up: moveCamera " + CameraController.moveCamera + " clicked " + (CameraController.clickedItemView != null) + " Scrolling " + CameraController.Scrolling);
            FrameDriver.RunSeconds(5f);
            o.WriteLine("after 5s: moveCamera " + CameraController.moveCamera + " cam " + Camera.main.transform.position + " uiactive " + UIManager.isUIActive);
            for (int i = 0; i < ShowInputUI.Instance.Object.Length; i++) o.WriteLine("panel " + i + " " + ShowInputUI.Instance.Object[i].name + " " + ShowInputUI.Instance.Object[i].activeSelf);
        }
    }
}
