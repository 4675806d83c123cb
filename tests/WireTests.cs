/*
 * Round-trips requests and replies through the shared encoders and checks what comes back.
 * LitJsonMapper.ToJson and ToObj are expected to keep each value's CLR type, even under a culture
 * that writes decimals with a comma. AMFSerialize.ObjToStr is expected to give a different string
 * on each call for the same message. byteToObj must still decode each of those strings, returning
 * a Dictionary rather than a Hashtable. Typed entities and empty typed arrays must come back as
 * those exact types.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using MileZa.Net;
using sg.gf.mina.Entity;
using Xunit;

namespace Tests
{
    // The request/reply encoding that both ends of the connection share (AMFSerialize over LitJsonMapper over LitJson).
    public class WireTests
    {
        [Fact]
        public void RequestEncodingReadsBackWithItsTypes()
        {
            Hashtable request = new Hashtable();
            request["k"] = "c24";
            // Each element probes one case: an int, a long past the int range, int and string
            // arrays, null, a string with quote, backslash and newline escapes, a float, a double
            // and sbyte values.
            request["v"] = new object[] { "nick", 7, 9000000000L, new[] { 1, 2 }, new[] { "a", "b" }, null,
                "say \"hi\"\\\n", 1.5f, 2.25, new sbyte[] { -1, 2 } };
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");     // a comma for the decimal point
            Hashtable back;
            try
            {
                // The culture is restored in finally so a failed encode cannot leave de-DE on the
                // thread for later tests.
                back = LitJsonMapper.ToObj(LitJsonMapper.ToJson(request));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.Equal("c24", back["k"]);
            object[] v = (object[])back["v"];
            Assert.Equal("nick", v[0]);
            Assert.Equal(7, v[1]);
            Assert.Equal(9000000000L, v[2]);
            Assert.Equal(new[] { 1, 2 }, v[3]);
            Assert.Equal(new[] { "a", "b" }, v[4]);
            Assert.Null(v[5]);
            Assert.Equal("say \"hi\"\\\n", v[6]);
            // Checks that the float stays a float rather than widening to double.
            Assert.Equal(1.5f, v[7]);
            Assert.Equal(2.25, v[8]);
            Assert.Equal(new byte[] { 255, 2 }, v[9]);    // the wire's byte[] is Java's signed byte[]
        }

        [Fact]
        public void EachEncryptionOfAMessageDiffersAndReadsBack()
        {
            Hashtable request = new Hashtable();
            request["k"] = "c24";
            request["v"] = new object[] { "nick" };
            string first = AMFSerialize.ObjToStr(request);
            string second = AMFSerialize.ObjToStr(request);

            // Two encodings of one request must differ, yet each must decode to the same content
            // below.
            Assert.NotEqual(first, second);
            foreach (string line in new[] { first, second })
            {
                Dictionary<string, object> back = (Dictionary<string, object>)AMFSerialize.byteToObj(Encoding.ASCII.GetBytes(line));
                Assert.Equal("c24", back["k"]);
                Assert.Equal(new object[] { "nick" }, back["v"]);
            }
        }

        [Fact]
        public void EntityIsTaggedWithItsTypeAndReadBack()
        {
            MsgEntityLogin login = new MsgEntityLogin();
            login.user.userid = 1001;
            login.user.jinbi = 5000;
            login.user.strNickName = "fisher";
            login.awardCount = 1;
            login.awards = new[] { new MinaAward() };
            Hashtable reply = new Hashtable();
            reply["k"] = "1";
            reply["v"] = new object[] { login, new MinaFish[0] };

            object[] v = (object[])LitJsonMapper.ToObj(LitJsonMapper.ToJson(reply))["v"];
            MsgEntityLogin back = Assert.IsType<MsgEntityLogin>(v[0]);
            Assert.Equal(1001, back.user.userid);
            Assert.Equal(5000, back.user.jinbi);
            Assert.Equal("fisher", back.user.strNickName);
            Assert.Single(back.awards);
            // Even a zero-length array must keep its MinaFish element type.
            Assert.Empty(Assert.IsType<MinaFish[]>(v[1]));
        }
    }
}
