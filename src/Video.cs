/*
 * Holds one video's two theme slots, status, statistics and editing timing. The parameterless
 * constructor fills both slots with null so selectors can assign them by index. StartEdit stamps
 * the start time and editing duration and saves through VideoController. Publish derives views
 * from a random base, the subscriber count, trending themes, player abilities and prestige, then
 * derives subscribers from views.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LANRIDOR;

[System.Serializable]
public class Video
{
    public List<VideoTheme?> themes;
    public string name = "VIDEO NAME";
    public VideoStatus status = VideoStatus.Creating;
    public int views = 0;
    public int subscribers = 0;
    public bool banned = false;
    public DateTime createdTime;
    public float editingDuration;

    public Video()
    {
        themes = new List<VideoTheme?>(2);
        // Capacity is 2, so the loop adds exactly two null entries and Count becomes 2.
        for(int i = 0; i < themes.Capacity;i++)
        {
            themes.Add(null);
        }
    }
    public Video(VideoTheme theme1, VideoTheme theme2, float _editingDuration, int viewsCount)
    {
        themes = new List<VideoTheme?>(2);
        themes.Add(theme1);
        themes.Add(theme2);
        createdTime = DateTime.Now;
        editingDuration = _editingDuration;
    }

    public void StartEdit()
    {
        createdTime = DateTime.Now;
        editingDuration = Player.Instance.GetAbility<MakeVideoAbility>().EditingDuration();
        VideoController.Instance.SaveVideos();
    }

    public void Publish()
    {
        // The integer Random.Range excludes its upper bound, giving 2 to 5, plus one per six
        // subscribers; 30 subscribers add 5.
        float baseViews = UnityEngine.Random.Range(2, 6) + (Mathf.Floor(GameManager.Instance.TotalSubs / 6f));

        // Both slots are read through Value, so both must hold a theme before publishing.
        float themeTrending = ThemeTrending(themes[0].Value) + ThemeTrending(themes[1].Value);

        float trendingBonus = 1 + 0.2f * themeTrending;

        float charmBonus = 1 + 0.025f * Player.Instance.GetAbility<CharismaAbility>().level;

        float themeAbilityBonus = 1 + 0.05f * (ThemeTrendingAbility(themes[0].Value) + ThemeTrendingAbility(themes[1].Value));

        float prestigeBonus = 1 + 0.02f * GameManager.Instance.Prestige;

        // With a base of 10, one trending theme (1.2), charisma level 4 (1.1), an ability sum of 2
        // (1.1), prestige 0 and the 0.9 factor, the product is 13.068, and the random 1 to 4 added
        // makes 14 to 17 after truncation.
        this.views = (int)(baseViews * trendingBonus * charmBonus * themeAbilityBonus * prestigeBonus * CalculateThemePrecentage() + UnityEngine.Random.Range(1f, 4f));

        // Each advertising level adds 5% before the result is truncated.
        this.subscribers = (int)((views / 20 + UnityEngine.Random.Range(1, 3)) * (1 + 0.05f* Player.Instance.GetAbility<AdvertismentAbility>().level));
    }

    float ThemeTrending(VideoTheme theme)
    {
        if(theme == VideoTheme.Piracy)
        {
            return 5;
        }
        // Piracy always counts 5; any other theme counts 1 only if VideoController.trendThemes
        // holds it.
        return VideoController.trendThemes.Contains(theme) ? 1 : 0; 
    }

    float ThemeTrendingAbility(VideoTheme theme)
    {
        if (theme == VideoTheme.Piracy)
        {
            // Piracy scales with the shock ability level; any other theme uses the
            // ThemeKnowledgeAbility whose theme matches.
            return Player.Instance.GetAbility<ShockAbility>().level;
        }
        else
        {
            Debug.Log(theme);
            List<ThemeKnowledgeAbility> themeAbilities = Player.Instance.GetAbilities<ThemeKnowledgeAbility>();
            var themeAbility = themeAbilities.Find(o => o.theme == theme);
            return themeAbility.level;
        }
    }

    float CalculateThemePrecentage()
    {
        return 0.9f;
    }
}
