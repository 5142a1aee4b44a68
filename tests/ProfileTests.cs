/*
 * Checks the profile window: it shows the player's coins, kills and weapons, and it commits a
 * valid new name and head on close, both locally and to the title data. A name shorter than three
 * characters shows a tip and is dropped. Text is typed through a helper that holds focus for one
 * frame.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ProfileTests : GameTest
{
    /// <summary>
    /// Types into the field as the host's type does: focused for one frame.
    /// </summary>
    static void Type(string name, string text)
    {
        InputField field = GameObject.Find(name).GetComponent<InputField>();
        // Focus is held for one frame so per-frame code sees the field as being edited before it
        // is released.
        field.isFocused = true;
        field.text = text;
        EngineLoop.Step(Frame);
        field.isFocused = false;
    }

    [Fact]
    public void ProfileShowsThePlayerAndCommitsTheNewNameAndHead()
    {
        ArchiveData.GetInstance().SetPlayerMoney(300);
        Boot();
        Click("SelfInfo");
        Assert.Equal("300", TextOf("Text_SelfCoinNum"));
        // Shows "---" when there is no global kill count yet.
        Assert.Equal("---", TextOf("Text_GlobalKillNum"));
        Assert.Equal(TextOf("SelfInfo/Text_Name"), GameObject.Find("InputField_SelfNameInputField").GetComponent<InputField>().text);
        Text[] prices = GameObject.Find("GridLayoutGroup_WeaponContent").GetComponentsInChildren<WeaponItem_Profile>()
            .Select(w => w.transform.Find("Image_CostMoney").GetComponent<Text>()).ToArray();
        Assert.Equal(8, prices.Length);
        // Eight weapons are listed; the second has its price hidden and the fourth shows "$1.99".
        Assert.False(prices[1].gameObject.activeSelf);
        Assert.Equal("$1.99", prices[3].text);

        Type("InputField_SelfNameInputField", "Alice");
        // The length tip shows the current length out of 12.
        Assert.Equal("5/12", TextOf("Text_LengthTips"));
        Assert.Null(GameObject.Find("Text_WrongTips"));
        Click("Button_ChangeSelfHead");
        HeadIconItem[] heads = GameObject.Find("GridLayoutGroup_HeadImageContainer").GetComponentsInChildren<HeadIconItem>();
        // Picks a head other than the current one, wrapping past 8: current 3 gives 4, and current
        // 8 gives 1.
        int head = ArchiveData.GetInstance().GetSelfHeadSpriteIndex() % 8 + 1;
        PointerInput.Tap(heads[head - 1].transform.Find("Button_Choose").gameObject);
        EngineLoop.Step(Frame);
        // Only the chosen head shows its marker.
        Assert.Equal(new[] { head }, Enumerable.Range(1, 8).Where(i => heads[i - 1].transform.Find("Image_Choose").gameObject.activeSelf));
        Click("Button_Back");
        Click("SelfProfile/Button_Close");
        Wait(0.1f);

        // Changes are committed when the profile closes, so the lobby and the title data both show
        // the new name and head.
        Assert.Equal("Alice", TextOf("SelfInfo/Text_Name"));
        Assert.Equal("HeadSprite" + head, GameObject.Find("SelfInfo/Image_Head").GetComponent<Image>().sprite.name);
        JsonNode self = Self(Title);
        Assert.Equal("Alice", (string)self["DisplayName"]);
        Assert.Equal(head.ToString(), (string)self["PublisherData"]["HeadSpriteIndex"]["Value"]);
    }

    [Fact]
    public void NameUnderThreeCharactersShowsTheTipAndIsNotCommitted()
    {
        Boot();
        string name = TextOf("SelfInfo/Text_Name");
        Click("SelfInfo");

        Type("InputField_SelfNameInputField", "Al");
        // Two characters are below the minimum of three, so the wrong-name tip shows.
        Assert.Equal("2/12", TextOf("Text_LengthTips"));
        Assert.NotNull(GameObject.Find("Text_WrongTips"));
        Click("SelfProfile/Button_Close");
        Wait(0.1f);

        // On close the too-short name is dropped and the lobby keeps the old one.
        Assert.Equal(name, TextOf("SelfInfo/Text_Name"));
    }
}
