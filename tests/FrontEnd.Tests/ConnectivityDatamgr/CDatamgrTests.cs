/*
 * Checks CDatamgr's typed key store. Values written with Set are read back through Get's ref
 * argument. Change handlers registered for a key see each new value until they are removed.
 * Missing or null keys throw. Each test uses its own keys under db/test.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Connectivity.Datamgr;
using Xunit;

namespace FrontEnd.Tests.ConnectivityDatamgr
{
    public class CDatamgrTests
    {
        /// <summary>
        /// xUnit builds a new class instance per test, so each test gets a fresh CDatamgr object.
        /// </summary>
        private readonly CDatamgr datamgr = new CDatamgr();

        [Fact]
        public void ValuesSetAreReadBack()
        {
            datamgr.Set("db/test/volume", 17);
            datamgr.Set("db/test/enabled", true);
            // Besides ad hoc paths, the BROADCAST_STATUS constant key takes a string value.
            datamgr.Set(CDatamgr.BROADCAST_STATUS, "on air");

            int number = 0;
            bool flag = false;
            string text = null;
            datamgr.Get("db/test/volume", ref number);
            datamgr.Get("db/test/enabled", ref flag);
            datamgr.Get(CDatamgr.BROADCAST_STATUS, ref text);

            Assert.Equal(17, number);
            Assert.True(flag);
            Assert.Equal("on air", text);
        }

        [Fact]
        public void BoolHandlerIsCalledOnChangeUntilDeregistered()
        {
            const string key = "db/test/auracast";
            var seen = new List<bool>();
            // Each call appends to the list, so it records both the order and the number of
            // notices.
            CDatamgr.OnBoolChanged handler = value => seen.Add(value);
            datamgr.RegisterDataChangedNofication(key, handler);

            datamgr.Set(key, true);
            datamgr.Set(key, false);
            datamgr.DeregisterDataChangedNofication(key, handler);
            // This Set comes after deregistration and must not reach the handler, so only two
            // notices are expected.
            datamgr.Set(key, true);

            Assert.Equal(new[] { true, false }, seen);
        }

        [Fact]
        public void StringHandlerGetsTheNewText()
        {
            const string key = "db/test/device-name";
            string seen = null;
            CDatamgr.OnStringChanged handler = value => seen = value;
            datamgr.RegisterDataChangedNofication(key, handler);
            // The finally block removes the handler even if Set throws.
            try
            {
                datamgr.Set(key, "Living room");
            }
            finally
            {
                datamgr.DeregisterDataChangedNofication(key, handler);
            }

            Assert.Equal("Living room", seen);
        }

        [Fact]
        public void MissingKeysAndNullKeysFail()
        {
            int number = 5;
            string text = null;
            // A failed int Get throws with this message and leaves the ref argument at its earlier
            // value of 5.
            Assert.Equal("Get int failed", Assert.Throws<Exception>(() => datamgr.Get("db/test/never-set", ref number)).Message);
            Assert.Equal(5, number);
            Assert.Throws<Exception>(() => datamgr.Get("db/test/never-set-text", ref text));
            // A null key is refused by Set as well.
            Assert.Throws<Exception>(() => datamgr.Set(null, 1));
        }
    }
}
