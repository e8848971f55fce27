using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BreakInfinity;
using Dalsaza.Compress.String;
using Xunit;

namespace Tests
{
    /// <summary>Rules of the game's own helper classes (pool, numbers, compressor, cash format, sound, requests).</summary>
    public class OwnClassesTests
    {
        [Fact]
        public void A_pool_reuses_free_items_and_grows_by_one_when_all_are_busy()
        {
            var game = new Game();
            dynamic effect = game.Static("GameManager", "effect");
            dynamic pool = effect.items[0].pool;
            dynamic death = Enum.ToObject(game.Type("Dalsaza.SpecialData+Particle"), 0);
            dynamic at = Activator.CreateInstance(game.Type("UnityEngine.Vector2"), 1f, 2f);
            int size = pool.lengthItems;
            for (int i = 0; i <= size; i++) effect.Show(death, at);
            Assert.Equal(size + 1, (int)pool.lengthItems);
            game.Do("wait 4");
            effect.Show(death, at);
            Assert.Equal(size + 1, (int)pool.lengthItems);
            Assert.True((bool)pool.Items[0].GetState());
            Assert.False((bool)pool.Items[1].GetState());
            Assert.Equal(0, game.Errors);
            game.Dispose();
        }

        [Fact]
        public void A_save_number_persists_when_set_and_a_plain_number_only_through_Set()
        {
            var game = new Game();
            dynamic saved = Activator.CreateInstance(game.Type("Dalsaza.Tool.Number.Number+SaveNumber"));
            dynamic plain = Activator.CreateInstance(game.Type("Dalsaza.Tool.Number.Number"));
            saved.Init("T_Saved"); saved.value = 3f;
            plain.Init("T_Plain"); plain.value = 4f;
            game.Static("Data", "instance").GetType().GetMethod("Save").Invoke(game.Static("Data", "instance"), null);
            game = game.Restart();
            saved = Activator.CreateInstance(game.Type("Dalsaza.Tool.Number.Number+SaveNumber"));
            plain = Activator.CreateInstance(game.Type("Dalsaza.Tool.Number.Number"));
            saved.Init("T_Saved"); plain.Init("T_Plain");
            Assert.Equal(3f, (float)saved.value);
            Assert.Equal(0f, (float)plain.value);
            plain.Set(5f);
            Assert.Equal(5f, (float)((dynamic)game.Static("Data", "instance")).GetFloat("T_Plain", 0f));
            game.Dispose();
        }

        [Fact]
        public void The_compressor_round_trips_any_text_and_reads_bad_input_as_empty()
        {
            var text = "[{\"key\":\"نام\",\"value\":\"1.5\"}]" + new string('x', 300);
            var packed = StringCompressor.CompressString(text);
            Assert.True(packed.All(c => c < 128 && c != '"' && c != '\\'));
            Assert.True(packed.Length < text.Length);
            Assert.Equal(text, StringCompressor.DecompressString(packed));
            Assert.Equal("", StringCompressor.DecompressString("not base64!"));
            Assert.Equal("", StringCompressor.DecompressString("SGVsbG8="));
            Assert.Equal("", StringCompressor.DecompressString(null));
        }

        [Fact]
        public void FormatCash_uses_the_thousand_suffixes()
        {
            Assert.Equal("12.5", new BigDouble(12.5).FormatCash());
            Assert.Equal("12", new BigDouble(12.5).FormatCashInt());
            Assert.Equal("1.23K", new BigDouble(1234).FormatCashInt());
            Assert.Equal("45.6M", new BigDouble(45.6e6).FormatCash());
            Assert.Equal("7T", new BigDouble(7e12).FormatCash());
        }

        [Fact]
        public void Sounds_are_capped_loop_when_ambient_stop_by_id_and_follow_the_mute()
        {
            var game = new Game();
            dynamic sound = game.Static("Dalsaza.Client.Sound.SoundController", "Instance");
            IList sources() => (IList)sound.GetType().GetField("sources", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(sound);
            int cap = sound.data.maxPlay;
            for (int i = 0; i < cap + 2; i++) sound.Play(7);
            Assert.Equal(cap, sources().Count);
            sound.Stop(7);
            Assert.DoesNotContain(sources().Cast<dynamic>(), s => (bool)s.isPlaying);
            sound.MuteMasterMixer();
            sound.Play(17);
            dynamic ambient = sources()[0];
            Assert.True(ambient.isPlaying && ambient.loop && ambient.mute);
            sound.UnMuteMasterMixer();
            Assert.False((bool)ambient.mute);
            game.Do("wait 2");
            Assert.True((bool)ambient.isPlaying);
            sound.Play(0);
            Assert.Single(sources().Cast<dynamic>(), s => (bool)s.isPlaying);
            game.Dispose();
        }

        [Fact]
        public void A_request_without_a_server_leaves_an_error_reply()
        {
            var game = new Game();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            dynamic post = Activator.CreateInstance(game.Type("Dalsaza.Tool.Request.Post"));
            IEnumerator send = post.Send($"http://localhost:{port}/auth/login/guest", "{}", "token");
            while (send.MoveNext())
                for (int i = 0; i < 500 && !((dynamic)send.Current).isDone; i++) Thread.Sleep(10);
            Assert.Equal("error", (string)Newtonsoft.Json.Linq.JObject.Parse(post.result)["status"]);
            game.Dispose();
        }
    }
}
