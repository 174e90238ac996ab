/*
 * Checks Player_statistics' headshot streak and its accuracy percentage. Both live in static
 * fields, so each test resets them first.
 */
using Xunit;

public class PlayerStatisticsTests : GameTest
{
    [Fact]
    public void HeadshotStreakGrowsAndAMissBreaksIt()
    {
        Player_statistics.ResetStatistics();
        Player_statistics.total_headshots_combo = 0;
        // Two hits with all three flags set, then one with the third flag false, leave the streak
        // at 2. A miss clears it, the combo total keeps 2, and three hits are counted.
        Player_statistics.ArrowHit(true, true, true);
        Player_statistics.ArrowHit(true, true, true);
        Player_statistics.ArrowHit(true, true, false);
        Assert.Equal(2, Player_statistics.headshots_in_row);
        Player_statistics.ArrowHit(false, false, false);
        Assert.Equal(0, Player_statistics.headshots_in_row);
        Assert.Equal(2, Player_statistics.total_headshots_combo);
        Assert.Equal(3, Player_statistics.number_of_hits);
    }

    [Fact]
    public void AccuracyTruncatesAndIsCappedAt100()
    {
        Player_statistics.ResetStatistics();
        Player_statistics.arrows_count = 9;
        Player_statistics.number_of_hits = 7;
        // 7 of 9 is 77.7%, truncated to 77. 12 hits of 9 arrows is capped at 100.
        Assert.Equal(77, Player_statistics.GetAccuracy());
        Player_statistics.number_of_hits = 12;
        Assert.Equal(100, Player_statistics.GetAccuracy());
    }
}
