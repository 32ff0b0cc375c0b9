using System.Collections.Generic;
using System.IO;
using Lorrorio.Unity.Serialization;
using PRIDEREN.Data;
using PRIDEREN.Guilds;
using PRIDEREN.Service;
using Xunit;

namespace Game.Tests
{
    public class SdkTests
    {
        // TutorialInfo (generated against the old Thrift library) through TBaseExtension: written with the binary
        // protocol to a stream transport, read back from a memory transport, every set field comes back.
        [Fact]
        public void ThriftStructRoundTripsThroughBinaryProtocol()
        {
            var info = new TutorialInfo
            {
                TutorialFailureCount = -3,
                AlreadyStartedTutorials = new List<string> { "deck", "bo\u00f6ster" },
                CompletedNissaTrials = true,
                UnlockedBFZ = false,
            };
            byte[] bytes = info.ToByteArray();
            var back = new TutorialInfo().FromByteArray(bytes);
            Assert.Equal(-3, back.TutorialFailureCount);
            Assert.Equal(info.AlreadyStartedTutorials, back.AlreadyStartedTutorials);
            Assert.True(back.CompletedNissaTrials);
            Assert.True(back.__isset.unlockedBFZ);
            Assert.False(back.__isset.completedContextualTutorials);
            Assert.Equal(info.ToString(), back.ToString());
        }

        // ThriftHelper's JSON path (saved profile collections, guild icons): a nested struct saved as Thrift JSON
        // to a file and read back is equal, escapes included.
        [Fact]
        public void ThriftStructRoundTripsThroughJsonFile()
        {
            var entry = new GuildMemberLeaderboard
            {
                Member = new GuildMember { Id = 7, Name = "Zo\u00eb \"q\"\n\\", Score = int.MinValue },
                Rank = 2,
            };
            string path = Path.Combine(Path.GetTempPath(), "sdktests-" + System.Guid.NewGuid() + ".json");
            try
            {
                ThriftHelper.SaveAsJSONTo(path, entry);
                var back = ThriftHelper.DeserializeFromJSONFile<GuildMemberLeaderboard>(path);
                Assert.Equal(entry.ToString(), back.ToString());
                Assert.Equal("Zo\u00eb \"q\"\n\\", back.Member.Name);
                Assert.False(back.__isset.score);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
