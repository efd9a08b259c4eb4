/*
 * Drives the character selection panel that the main menu's equipment button opens. Selecting a
 * thumbnail changes its highlight, its scale and the model's texture, but the stored outfit
 * changes only on OK. A later boot on the same folder reopens the panel with the saved outfit
 * selected and the list scrolled to the bottom. A theory checks three button animation classes
 * against fixed scales.
 */
using System.Linq;
using Ixnenor.MazeMilitia.Gameplaycode;
using torrelio.ui.mazemilitia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharacterSelectTests : Fresh
{
    /// <summary>
    /// Taps the equipment button through Host, then runs two seconds of simulated time so the panel
    /// can finish opening. Single fails the test unless exactly one panel is found.
    /// </summary>
    static CharacterSelectionPanel OpenPanel()
    {
        Host.Step("MainMenuManager.OnEquipmentSelectButtonPressed");
        Engine.Run(2f);
        return Engine.FindAll<CharacterSelectionPanel>(false).Single();
    }

    [Fact]
    public void ChosenOutfitIsSavedOnOkAndRestoredOnTheNextOpen()
    {
        Host.Boot(dataPath);
        // A new save folder holds no character configuration yet, so the default outfit is
        // expected.
        Assert.False(CharacterConfigurationData.Instance.IsDataSaved());
        CharacterSelectionPanel panel = OpenPanel();
        Transform grid = panel.GetComponentInChildren<GridLayoutGroup>().transform;
        GameObject first = grid.GetChild(0).gameObject;
        // Grid child 2 is the commando thumbnail. Its three child images are compared by the part
        // of each sprite name after the "/".
        GameObject commando = grid.GetChild(2).gameObject;
        Assert.Equal("MilitiaPrivate", CharacterConfigurationData.Instance.ClothColorName);
        Assert.Equal("CharacterSelectionScreenAtlas/topbar", panel.topbarImage.sprite.name);
        Assert.Equal("CharacterSelectionScreenAtlas/buttonbg", panel.backButton.image.sprite.name);
        Assert.Equal(new[] { "thumbnailselected", "thumbnailbg", "MilitiaCommando" },
            commando.transform.Cast<Transform>().Select(c => c.GetComponent<Image>().sprite.name.Split('/')[1]));

        panel.OnCharacterSelected(commando);
        // The 0.2 seconds let the selection scaling settle, so the scales of 1 and 1.1 can be
        // compared.
        Engine.Run(0.2f);
        Assert.False(first.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(commando.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(new[] { 1f, 1.1f }, new[] { first.transform.localScale.x, commando.transform.localScale.x });
        Assert.Equal("PlayerTextureReferences/MilitiaCommando", panel.modelRenderer.material.mainTexture.name);
        // Selecting alone must leave the stored outfit unchanged; the OK step is what writes it.
        Assert.Equal("MilitiaPrivate", CharacterConfigurationData.Instance.ClothColorName);
        Host.Step("CharacterSelectionPanel.OnOkButtonClicked");
        Assert.Equal("MilitiaCommando", CharacterConfigurationData.Instance.ClothColorName);

        Host.Boot(dataPath);
        panel = OpenPanel();
        Assert.Equal("MilitiaCommando", panel.currentlySelectedCharacter.name);
        Assert.True(panel.currentlySelectedCharacter.transform.GetChild(0).gameObject.activeSelf);
        // In a ScrollRect, a vertical normalized position of 0 is the bottom.
        Assert.Equal(0f, panel.GetComponentInChildren<ScrollRect>().verticalNormalizedPosition);
    }

    [Fact]
    public void BackLeavesTheEquipmentPanelForTheMenu()
    {
        Host.Boot(dataPath);
        OpenPanel();

        Host.Step("CharacterSelectionPanel.OnBackButtonClicked");

        Assert.False(MainMenuManager.Instance.equipmentPanel.gameObject.activeSelf);
        Assert.True(MainMenuManager.Instance.mainMenuHeading.gameObject.activeSelf);
        Assert.DoesNotContain("Exception", Host.Screen("back"));
    }

    /// <summary>
    /// Each row gives the class, then the expected x scale after ScaleUp and after ScaleDown. Both
    /// start from 0.5, each runs 0.2 seconds, and values are compared to three decimal places.
    /// </summary>
    [Theory]
    [InlineData(typeof(ButtonUpDownAnimation), 1.1f, 1f)]
    [InlineData(typeof(ButtonDownAnimation), 1.2f, 1.2f)]
    [InlineData(typeof(ButtonUpAnimation), 0.5f, 1f)]
    public void ButtonAnimationsScaleAsWritten(System.Type type, float up, float down)
    {
        var animation = (IButtonAnimation)System.Activator.CreateInstance(type);
        var button = new GameObject("Button");
        button.transform.localScale = Vector3.one * 0.5f;

        animation.ScaleUp(button);
        Engine.Run(0.2f);
        Assert.Equal(up, button.transform.localScale.x, 3);
        animation.ScaleDown(button);
        Engine.Run(0.2f);
        Assert.Equal(down, button.transform.localScale.x, 3);
    }
}
