// The FullSerializer API again under DRATEREX.Base.FullSerializer, the copy some callers import: each type hands on to its FullSerializer twin.
using System;
using Fs = global::FullSerializer;

namespace DRATEREX.Base.FullSerializer {
    public struct fsResult {
        private readonly Fs.fsResult _inner;

        private fsResult(Fs.fsResult inner) { _inner = inner; }

        public static implicit operator fsResult(Fs.fsResult inner) => new fsResult(inner);

        public static fsResult Success => Fs.fsResult.Success;
        public static fsResult Fail(string message) => Fs.fsResult.Fail(message);
        public static fsResult Warn(string message) => Fs.fsResult.Warn(message);
        public static fsResult operator +(fsResult a, fsResult b) => a._inner + b._inner;

        public bool Succeeded => _inner.Succeeded;
        public bool Failed => _inner.Failed;
        public bool HasWarnings => _inner.HasWarnings;
        public string FormattedMessages => _inner.FormattedMessages;
        public fsResult AssertSuccess() => _inner.AssertSuccess();
        public fsResult AssertSuccessWithoutWarnings() => _inner.AssertSuccessWithoutWarnings();
        public override string ToString() => _inner.ToString();
    }

    public sealed class fsData {
        internal readonly Fs.fsData Inner;

        internal fsData(Fs.fsData inner) { Inner = inner; }

        internal static fsData Wrap(Fs.fsData inner) => inner == null ? null : new fsData(inner);
        public override string ToString() => Inner.ToString();
    }

    public static class fsJsonParser {
        public static fsData Parse(string input) => new fsData(Fs.fsJsonParser.Parse(input));

        public static fsResult Parse(string input, out fsData data) {
            var result = Fs.fsJsonParser.Parse(input, out var inner);
            data = fsData.Wrap(inner);
            return result;
        }
    }

    public static class fsJsonPrinter {
        public static string PrettyJson(fsData data) => Fs.fsJsonPrinter.PrettyJson(data.Inner);
        public static string CompressedJson(fsData data) => Fs.fsJsonPrinter.CompressedJson(data.Inner);
    }

    public class fsSerializer {
        private readonly Fs.fsSerializer _inner = new Fs.fsSerializer();

        public fsResult TrySerialize<T>(T instance, out fsData data) => TrySerialize(typeof(T), instance, out data);

        public fsResult TrySerialize(Type storageType, object instance, out fsData data) {
            var result = _inner.TrySerialize(storageType, instance, out var inner);
            data = fsData.Wrap(inner);
            return result;
        }

        public fsResult TryDeserialize<T>(fsData data, ref T instance) => _inner.TryDeserialize(data?.Inner, ref instance);
        public fsResult TryDeserialize(fsData data, Type storageType, ref object result) => _inner.TryDeserialize(data?.Inner, storageType, ref result);
    }
}
