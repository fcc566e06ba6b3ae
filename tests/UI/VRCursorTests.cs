/*
 * Drives a VRCursor with simulated mouse input to test when a button click is delivered. The mouse
 * must move the cursor and update VRInputModule's shared cursor position. A held button must click
 * only while the cursor is inside the button's collider and the button is interactable. Trigger
 * enter and exit are sent by message instead of through physics, so whether the cursor is "over"
 * the button depends only on those calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Tests.UI
{
    public class VRCursorTests : EngineTest
    {
        [Fact]
        public void CursorFollowsMouseAndClicksTheButtonItIsOver()
        {
            GameObject cursor = UiPrefab.Spawn(@"{""name"": ""Cursor"", ""position"": [0, 0, 5], ""components"": [
                {""type"": ""UnityEngine.UI.Extensions.VRCursor"", ""fields"": {""xSens"": 0.01, ""ySens"": 0.02}}]}");
            GameObject play = UiPrefab.Spawn(@"{""name"": ""Play"", ""components"": [
                {""type"": ""UnityEngine.RectTransform""}, {""type"": ""UnityEngine.Collider""}, {""type"": ""UnityEngine.UI.Button""}]}");
            int clicks = 0;
            play.GetComponent<Button>().onClick.AddListener(() => clicks++);

            Input.mousePosition = new Vector3(400, 300, 0);
            EngineLoop.Step();
            // The transform and the static VRInputModule.cursorPosition must agree after one step.
            // The z of 5 comes from the prefab's position.
            Assert.Equal(new Vector3(4, 5, 5), cursor.transform.position);
            Assert.Equal(new Vector3(4, 5, 5), VRInputModule.cursorPosition);

            Input.SetMouseButton(0, true);
            EngineLoop.Step();
            // Pressing without an OnTriggerEnter must not click, even though the mouse is down.
            Assert.Equal(0, clicks);
            Input.SetMouseButton(0, false);

            cursor.SendMessage("OnTriggerEnter", play.GetComponent<Collider>());
            Input.SetMouseButton(0, true);
            // Holding the button for three frames still yields exactly one click, so a held press
            // does not repeat.
            EngineLoop.Step(3);
            Assert.Equal(1, clicks);
            Input.SetMouseButton(0, false);

            play.GetComponent<Button>().interactable = false;
            Input.SetMouseButton(0, true);
            EngineLoop.Step();
            Input.SetMouseButton(0, false);
            // A non-interactable button ignores the press while the cursor is still inside its
            // collider.
            Assert.Equal(1, clicks);

            play.GetComponent<Button>().interactable = true;
            // Interactable is restored first, so the count staying at one can only come from the
            // cursor having left the collider.
            cursor.SendMessage("OnTriggerExit", play.GetComponent<Collider>());
            Input.SetMouseButton(0, true);
            EngineLoop.Step();
            Input.SetMouseButton(0, false);
            Assert.Equal(1, clicks);
        }
    }
}
