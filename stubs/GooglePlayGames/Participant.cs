// Stand-in for Google Play Games' Participant (a player in a real-time multiplayer room):
// only its id and display name.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
        public string ParticipantId { get; private set; }
        public string DisplayName { get; private set; }

        public Participant(string participantId, string displayName)
        {
            ParticipantId = participantId;
            DisplayName = displayName;
        }
    }
}
