/*
 * Binds a resolution dropdown and a fullscreen toggle to the screen settings. Start fills the
 * dropdown from Screen.resolutions, selects the entry matching the current resolution and then
 * attaches the listeners. The selected dropdown index is later used directly as an index into
 * Screen.resolutions, so the option order must match that array.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour
{

    public Dropdown resolutionDropdown;

    public Toggle fullscreenToggle;

    private void Start()
    {
        InitResolutionDropdown();
        InitScreenModeToggle();
    }

    private void InitResolutionDropdown()
    {
        resolutionDropdown.ClearOptions();
        var optionData = new Dropdown.OptionDataList();
        // Stays 0 when no listed resolution equals the current one. The comparison is over the
        // whole Resolution struct, not just width and height.
        var indexOfCurrentRslt = 0;
        int counter = 0;
        foreach (var rslt in Screen.resolutions)
        {
            var option = new Dropdown.OptionData();
            option.text = rslt.width + " x " + rslt.height;
            if (rslt.Equals(Screen.currentResolution))
            {
                indexOfCurrentRslt = counter;
            }

            optionData.options.Add(option);
            counter++;
        }

        resolutionDropdown.options = optionData.options;
        // The value is set before the listener is added, so selecting the current entry does not
        // trigger SetResolution.
        resolutionDropdown.value = indexOfCurrentRslt;
        resolutionDropdown.onValueChanged.AddListener((i) =>
        {
            UpdateResolution();
        });
    }

    private void InitScreenModeToggle()
    {
        // As with the dropdown, the toggle is set before its listener exists, so initialising it
        // changes nothing on screen.
        fullscreenToggle.isOn = Screen.fullScreen;
        fullscreenToggle.onValueChanged.AddListener((i) =>
        {
            UpdateScreenMode();
        });
    }

    private void UpdateResolution()
    {
        var resolution = GetResolutionByDropdown();
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }

    private void UpdateScreenMode()
    {
        Resolution resolution;
        // Switching to fullscreen applies the dropdown's resolution; switching to windowed keeps
        // Screen.currentResolution.
        if (fullscreenToggle.isOn)
        {
            resolution = GetResolutionByDropdown();
        }
        else
        {
            resolution = Screen.currentResolution;
        }

        Screen.SetResolution(resolution.width, resolution.height, fullscreenToggle.isOn);
    }

    private Resolution GetResolutionByDropdown()
    {
        return Screen.resolutions[resolutionDropdown.value];
    }

    private void Update()
    {

    }
}
