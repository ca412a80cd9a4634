/*
 * Checks that game DTOs keep their values through the SmartFox client's serialization. RoundTrip
 * stores a DTO as a class in an SFSObject, encodes it to binary, decodes it and reads the class
 * back. The tests then compare fields, including nested DTOs, item lists and option values. The
 * last test feeds JSON to StringSerializer to check that numbers land in each field's own numeric
 * type.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.zonk.king.service.network.impl;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using SFSLitJson;
using Xunit;

namespace Game.Tests
{
    public class ProtocolSerializationTests
    {
        public ProtocolSerializationTests()
        {
            // The serializer looks DTO types up by name in this assembly when rebuilding them;
            // without it GetClass cannot find the classes.
            DefaultSFSDataSerializer.RunningAssembly = typeof(ProfileDataResponse).Assembly;
        }

        private static object RoundTrip(object dto)
        {
            var sent = new SFSObject();
            sent.PutClass("data", dto);
            // Going through bytes instead of reading the same object back makes the DTO pass the
            // full wire encoding.
            return SFSObject.NewFromBinaryData(sent.ToBinary()).GetClass("data");
        }

        [Fact]
        public void ProfileWithNestedDtosAndItemsComesBackEqual()
        {
            var items = new ArrayList { new UserItem(7, 2, "avatars", "crown"), new UserItem(8, 1, "dice", "gold") };
            var profile = new ProfileDataResponse(
                new UserProfile(SocialNetworkType.FACEBOOK, "fb-1", "Ann", "Lee", "http://pictures/1.png"),
                new UserStatistic(3, 4, 500, 12), new UserBalance(1500.5, 6, 4200L), items, 99L, 42L, 4000L, 7, 5000L);

            var back = (ProfileDataResponse) RoundTrip(profile);

            Assert.Equal("fb-1", back.UserProfile.SocialNumberId);
            Assert.Equal(SocialNetworkType.FACEBOOK, back.UserProfile.SocialNetworkType);
            Assert.Equal(4, back.UserStatistic.Lost);
            // 1500.5 checks that the fractional part of a double balance survives.
            Assert.Equal(1500.5, back.UserBalance.Chips);
            Assert.Equal(4200L, back.UserBalance.Experience);
            Assert.Equal(new[] { "crown", "gold" }, new[] { back.Items[0].AssertName, back.Items[1].AssertName });
            Assert.Equal(42L, back.UserId);
            Assert.Equal(7, back.NextLevel);
        }

        [Fact]
        public void LoginCommandKeepsItsOptionsAndTheirValueTypes()
        {
            // A string, an int and a null check that each value comes back as it was sent: 2 as an
            // int, null as null.
            var options = new ArrayList { new OptionParameter("version", "0.3.13"), new OptionParameter("tutorial", 2), new OptionParameter("none", null) };
            var login = new LoginCommand("guest-1", "Guest", "", "", "", "token", GenderType.FEMALE, SocialNetworkType.NONE, options);

            var back = (LoginCommand) RoundTrip(login);

            Assert.Equal("guest-1", back.SocialNumberId);
            Assert.Equal(GenderType.FEMALE, back.GenderType);
            Assert.Equal("0.3.13", back.Options[0].ParameterValue);
            Assert.Equal(2, back.Options[1].ParameterValue);
            Assert.Null(back.Options[2].ParameterValue);
        }

        /// <summary>A body with a list of one of the numeric types the string serializer lists.</summary>
        public class Odds : SerializableSFSType
        {
            /// <summary>
            /// The lowercase field name matches the JSON key, and the serializer fills it;
            /// Cast&lt;float&gt; throws if the elements were left as doubles or ints.
            /// </summary>
            private ArrayList chances = null;
            public List<float> Chances { get { return chances.Cast<float>().ToList(); } }
        }

        [Fact]
        public void StringBodiesReadNumbersIntoTheirFieldsNumericTypes()
        {
            var serializer = new StringSerializer();
            // The JSON chips value 1500 is an integer, so the serializer must convert it to the
            // double field, giving 1500.0.
            var balance = (UserBalance) serializer.DeserializeType(JsonMapper.ToObject("{\"chips\":1500,\"level\":6,\"experience\":4200}"), typeof(UserBalance));
            Assert.Equal(1500.0, balance.Chips);
            Assert.Equal(6, balance.Level);
            // The 2 in the list parses as an integer, and the test needs it read as 2f like the
            // 0.5.
            var odds = (Odds) serializer.DeserializeType(JsonMapper.ToObject("{\"chances\":[0.5,2]}"), typeof(Odds));
            Assert.Equal(new[] { 0.5f, 2f }, odds.Chances);
        }
    }
}
