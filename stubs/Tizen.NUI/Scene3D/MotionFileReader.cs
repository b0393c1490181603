// Stand-in code of the OS UI toolkit's motion loaders (Tizen.NUI.Scene3D.MotionData's loads): reads a BVH motion
// capture (its joints, channels, frames and frame time) or a blend-shape JSON into motion values and a duration.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using Q = System.Numerics.Quaternion;
using V3 = System.Numerics.Vector3;

namespace Tizen.NUI.Scene3D
{
    internal static class MotionFileReader
    {
        private class Joint
        {
            public V3 Offset;
            public string[] Channels = new string[0];
            public int First;
            public bool IsRoot;
        }

        /// <summary>
        /// A BVH motion: per joint in the file's order, its position (the joint's offset moved by its position channels,
        /// scaled; the root's alone when useRootTranslationOnly) and its orientation (the rotation channels in their
        /// order), one key frame a frame; the duration is the frames' count times the frame time.
        /// </summary>
        internal static (List<MotionValue>, int) ReadBvh(string text, bool useRootTranslationOnly, Vector3 scale)
        {
            string[] words = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            var joints = new List<Joint>();
            int at = 0, channelCount = 0;
            Joint current = null;
            var open = new Stack<Joint>();
            if (words.Length == 0 || words[0] != "HIERARCHY") throw new FormatException("no HIERARCHY");
            for (at = 1; at < words.Length && words[at] != "MOTION"; at++)
            {
                switch (words[at])
                {
                    case "ROOT":
                    case "JOINT":
                        current = new Joint { IsRoot = words[at] == "ROOT" };
                        joints.Add(current);
                        at++;
                        break;
                    case "End":
                        current = null;
                        at++;
                        break;
                    case "{":
                        open.Push(current);
                        break;
                    case "}":
                        open.Pop();
                        current = open.Count > 0 ? open.Peek() : null;
                        break;
                    case "OFFSET":
                        var offset = new V3(Number(words[at + 1]), Number(words[at + 2]), Number(words[at + 3]));
                        if (current != null) current.Offset = offset;
                        at += 3;
                        break;
                    case "CHANNELS":
                        int n = int.Parse(words[at + 1], CultureInfo.InvariantCulture);
                        current.Channels = words[(at + 2)..(at + 2 + n)];
                        current.First = channelCount;
                        channelCount += n;
                        at += 1 + n;
                        break;
                    default:
                        throw new FormatException("unexpected " + words[at]);
                }
            }
            if (joints.Count == 0 || at + 5 >= words.Length || words[at + 1] != "Frames:" || words[at + 3] != "Frame" || words[at + 4] != "Time:")
            {
                throw new FormatException("no joint or no MOTION header");
            }
            int frames = int.Parse(words[at + 2], CultureInfo.InvariantCulture);
            float frameTime = Number(words[at + 5]);
            at += 6;
            if (words.Length - at < frames * channelCount) throw new FormatException("fewer values than frames");
            var values = new List<MotionValue>();
            var s = new V3(scale?.X ?? 1, scale?.Y ?? 1, scale?.Z ?? 1);
            foreach (Joint joint in joints)
            {
                bool moves = Array.Exists(joint.Channels, c => c.EndsWith("position")) && (joint.IsRoot || !useRootTranslationOnly);
                bool turns = Array.Exists(joint.Channels, c => c.EndsWith("rotation"));
                var positions = new KeyFrames();
                var orientations = new KeyFrames();
                for (int f = 0; f < frames; f++)
                {
                    V3 position = joint.Offset;
                    Q orientation = Q.Identity;
                    for (int c = 0; c < joint.Channels.Length; c++)
                    {
                        float v = Number(words[at + f * channelCount + joint.First + c]);
                        V3 axis = joint.Channels[c][0] == 'X' ? V3.UnitX : joint.Channels[c][0] == 'Y' ? V3.UnitY : V3.UnitZ;
                        if (joint.Channels[c].EndsWith("position")) position += axis * v;
                        else orientation *= Q.CreateFromAxisAngle(axis, v * MathF.PI / 180);
                    }
                    float progress = (float)f / frames;
                    position *= s;
                    positions.Add(progress, new PropertyValue(new Vector3(position.X, position.Y, position.Z)));
                    orientations.Add(progress, new PropertyValue(ToRotation(orientation)));
                }
                if (moves) values.Add(new MotionValue(positions));
                if (turns) values.Add(new MotionValue(orientations));
            }
            return (values, (int)Math.Round(frames * frameTime * 1000));
        }

        /// <summary>
        /// A blend-shape JSON: an object with the frames' times in milliseconds ("time") and its shapes ("blendShapes"),
        /// each with a weight a frame ("key"); one motion a shape, the duration the last time.
        /// </summary>
        internal static (List<MotionValue>, int) ReadBlendShapes(string text)
        {
            using JsonDocument json = JsonDocument.Parse(text);
            var times = new List<float>();
            foreach (JsonElement t in json.RootElement.GetProperty("time").EnumerateArray()) times.Add(t.GetSingle());
            if (times.Count == 0) throw new FormatException("no time");
            float duration = times[times.Count - 1];
            var values = new List<MotionValue>();
            foreach (JsonElement shape in json.RootElement.GetProperty("blendShapes").EnumerateArray())
            {
                var weights = new KeyFrames();
                int f = 0;
                foreach (JsonElement key in shape.GetProperty("key").EnumerateArray())
                {
                    weights.Add(duration > 0 ? times[f++] / duration : 0, new PropertyValue(key.GetSingle()));
                }
                values.Add(new MotionValue(weights));
            }
            return (values, (int)Math.Round(duration));
        }

        private static float Number(string word) => float.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);

        private static Rotation ToRotation(Q q)
        {
            q = Q.Normalize(q);
            float angle = 2 * MathF.Acos(Math.Clamp(q.W, -1, 1));
            float sin = MathF.Sqrt(Math.Max(0, 1 - q.W * q.W));
            V3 axis = sin < 1e-6f ? V3.UnitX : new V3(q.X, q.Y, q.Z) / sin;
            return new Rotation(new Radian(angle), new Vector3(axis.X, axis.Y, axis.Z));
        }
    }
}
