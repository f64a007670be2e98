/*
 * Checks the small model helpers: the gender parser, the registration-info ToString, the log
 * formatting extensions, and which check states count as finished.
 */
using IdentityApiModel.Registrations;
using IdentityApiModel.Utils;
using System;
using System.Collections.Generic;
using Xunit;

namespace IdentityApiModel.Tests
{
    public class ModelHelpersTests
    {
        [Fact]
        public void ModelHelpersParseAndFormat()
        {
            Assert.True(GenderEnumParser.TryParse("Female", out var female));
            Assert.Equal(GenderEnum.Female, female);
            // Parsing is case-sensitive: only the exact member name is accepted.
            Assert.False(GenderEnumParser.TryParse("female", out _));

            var info = new RegistrationInfoModel { Firstname = "Jan", Lastname = "Novak", Gender = GenderEnum.Male, City = "Praha" };
            var text = info.ToString();
            // ToString writes Name='value'; pairs inside brackets, starting with first and last
            // name. Only the prefix and a few pairs are checked, so other fields may sit between
            // them.
            Assert.StartsWith("[Firstname='Jan';Lastname='Novak';", text);
            Assert.Contains("Gender='Male';", text);
            Assert.Contains("City='Praha';", text);

            // Each item is followed by a space, including the last. A null list gives an empty
            // string, and dictionary entries are written as key-value.
            Assert.Equal("a b ", new List<string> { "a", "b" }.ToLogString());
            Assert.Equal("", ((List<string>)null).ToLogString());
            Assert.Equal("k-1 x-2 ", new Dictionary<string, int> { ["k"] = 1, ["x"] = 2 }.ToLogString());
            Assert.Equal("Group\n", LogUtils.GetGroupTitle("Group"));
            Assert.Equal("\tkey: 5\n", LogUtils.GetItemInfo("key", 5));
            // Passing false as the third argument leaves off the trailing newline.
            Assert.Equal("\tkey: v", LogUtils.GetItemInfo("key", "v", false));
        }

        [Fact]
        public void OnfidoCheckIsFinishedOnlyInFinalStates()
        {
            // Loops over every defined state: Failed, Passed and NameMismatch must report
            // finished, and every other state must not.
            foreach (OnfidoCheckStateEnum state in Enum.GetValues(typeof(OnfidoCheckStateEnum)))
            {
                var isFinal = state == OnfidoCheckStateEnum.Failed || state == OnfidoCheckStateEnum.Passed || state == OnfidoCheckStateEnum.NameMismatch;
                Assert.Equal(isFinal, new OnfidoCheckModel { CheckState = state }.IsFinished());
            }
        }
    }
}
