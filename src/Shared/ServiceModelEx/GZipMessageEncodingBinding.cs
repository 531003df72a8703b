/*
 * Sends SOAP messages gzip-compressed over http. GZipMessageEncodingBinding pairs a
 * GZipMessageEncodingBindingElement, which wraps a UTF-8 SOAP 1.1 text encoding with
 * Int32.MaxValue reader quotas, with an http transport that accepts Int32.MaxValue-byte messages.
 * When WCF builds a channel, the gzip element adds itself to the binding parameters for the
 * transport to find. Its factory then hands out a single GZipMessageEncoder, which passes the text
 * encoder's bytes through GZipStream on write and decompresses incoming bytes before the text
 * encoder reads them.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml;

namespace PritaNor.Blaise.Shared.ServiceModelEx
{
    /// <summary>
    /// Http binding whose SOAP 1.1 text messages travel gzip-compressed, with the same lifted size
    /// and reader quotas as LargeMessageBasicHttpBinding. Client and service must both use it:
    /// the service offers it on the address with ServiceNames.ZipPostFix appended.
    /// </summary>
    public class GZipMessageEncodingBinding : Binding
    {
        /// <summary>
        /// Created once in the constructor, so every CreateBindingElements call returns these same
        /// two instances.
        /// </summary>
        private readonly GZipMessageEncodingBindingElement _encoding;
        private readonly HttpTransportBindingElement _transport;

        public GZipMessageEncodingBinding()
        {
            // Quotas are set on the inner text element because GetProperty passes quota queries
            // through to it.
            var textEncoding = new TextMessageEncodingBindingElement(MessageVersion.Soap11, Encoding.UTF8);
            textEncoding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
            textEncoding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
            textEncoding.ReaderQuotas.MaxDepth = Int32.MaxValue;
            textEncoding.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
            textEncoding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
            _encoding = new GZipMessageEncodingBindingElement(textEncoding);
            _transport = new HttpTransportBindingElement
            {
                MaxReceivedMessageSize = Int32.MaxValue,
                MaxBufferSize = Int32.MaxValue
            };
        }

        public override string Scheme
        {
            get { return _transport.Scheme; }
        }

        public override BindingElementCollection CreateBindingElements()
        {
            // The encoding element must come before the transport, since WCF requires the
            // transport to be the last element.
            return new BindingElementCollection { _encoding, _transport };
        }
    }

    /// <summary>
    /// Puts the gzip encoder in front of an inner message encoding.
    /// </summary>
    internal class GZipMessageEncodingBindingElement : MessageEncodingBindingElement
    {
        private readonly MessageEncodingBindingElement _innerBindingElement;

        public GZipMessageEncodingBindingElement(MessageEncodingBindingElement innerBindingElement)
        {
            _innerBindingElement = innerBindingElement;
        }

        /// <summary>
        /// Both get and set go to the inner element, so the gzip element never holds a message
        /// version of its own.
        /// </summary>
        public override MessageVersion MessageVersion
        {
            get { return _innerBindingElement.MessageVersion; }
            set { _innerBindingElement.MessageVersion = value; }
        }

        public override MessageEncoderFactory CreateMessageEncoderFactory()
        {
            return new GZipMessageEncoderFactory(_innerBindingElement.CreateMessageEncoderFactory());
        }

        /// <summary>
        /// Clones the inner element too, so changing the copy's quotas or version leaves this
        /// element unchanged.
        /// </summary>
        public override BindingElement Clone()
        {
            return new GZipMessageEncodingBindingElement((MessageEncodingBindingElement)_innerBindingElement.Clone());
        }

        public override T GetProperty<T>(BindingContext context)
        {
            // Reader quotas are answered by the inner text element, so the lifted quotas set on it
            // apply when messages are read.
            if (typeof(T) == typeof(XmlDictionaryReaderQuotas))
            {
                return _innerBindingElement.GetProperty<T>(context);
            }
            return base.GetProperty<T>(context);
        }

        public override IChannelFactory<TChannel> BuildChannelFactory<TChannel>(BindingContext context)
        {
            // The http transport looks up the message encoding element in the binding parameters.
            // Without this line it would fall back to its default text encoder and send
            // uncompressed messages.
            context.BindingParameters.Add(this);
            return context.BuildInnerChannelFactory<TChannel>();
        }

        public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
        {
            context.BindingParameters.Add(this);
            return context.BuildInnerChannelListener<TChannel>();
        }

        public override bool CanBuildChannelListener<TChannel>(BindingContext context)
        {
            // Registers the same way as the two build methods, so the check sees the same encoder
            // the listener would use.
            context.BindingParameters.Add(this);
            return context.CanBuildInnerChannelListener<TChannel>();
        }
    }

    internal class GZipMessageEncoderFactory : MessageEncoderFactory
    {
        private readonly MessageEncoder _encoder;

        public GZipMessageEncoderFactory(MessageEncoderFactory innerFactory)
        {
            // One encoder serves every message the factory handles.
            _encoder = new GZipMessageEncoder(innerFactory.Encoder);
        }

        public override MessageEncoder Encoder
        {
            get { return _encoder; }
        }

        public override MessageVersion MessageVersion
        {
            get { return _encoder.MessageVersion; }
        }
    }

    /// <summary>
    /// Writes the inner encoder's bytes through gzip and reads them back the same way.
    /// </summary>
    internal class GZipMessageEncoder : MessageEncoder
    {
        /// <summary>
        /// Carries no charset parameter; IsContentTypeSupported compares by prefix and ignores
        /// case, so "application/x-gzip; charset=utf-8" is also accepted.
        /// </summary>
        private const string GZipContentType = "application/x-gzip";
        private readonly MessageEncoder _innerEncoder;

        public GZipMessageEncoder(MessageEncoder innerEncoder)
        {
            _innerEncoder = innerEncoder;
        }

        public override string ContentType
        {
            get { return GZipContentType; }
        }

        public override string MediaType
        {
            get { return GZipContentType; }
        }

        public override MessageVersion MessageVersion
        {
            get { return _innerEncoder.MessageVersion; }
        }

        public override bool IsContentTypeSupported(string contentType)
        {
            return contentType != null && contentType.StartsWith(GZipContentType, StringComparison.OrdinalIgnoreCase);
        }

        public override Message ReadMessage(ArraySegment<byte> buffer, BufferManager bufferManager, string contentType)
        {
            byte[] decompressed;
            using (var compressed = new MemoryStream(buffer.Array, buffer.Offset, buffer.Count))
            using (var gzip = new GZipStream(compressed, CompressionMode.Decompress))
            using (var result = new MemoryStream())
            {
                gzip.CopyTo(result);
                decompressed = result.ToArray();
            }
            // The incoming buffer came from the pool and is no longer needed once its bytes have
            // been decompressed, so it is returned here.
            bufferManager.ReturnBuffer(buffer.Array);

            // The decompressed bytes are copied into a buffer from the same pool, because the
            // inner encoder receives bufferManager together with it.
            byte[] pooled = bufferManager.TakeBuffer(decompressed.Length);
            Array.Copy(decompressed, pooled, decompressed.Length);
            // Passes the inner encoder's own content type, because the text encoder would not
            // accept the gzip type.
            return _innerEncoder.ReadMessage(new ArraySegment<byte>(pooled, 0, decompressed.Length), bufferManager, _innerEncoder.ContentType);
        }

        public override Message ReadMessage(Stream stream, int maxSizeOfHeaders, string contentType)
        {
            // leaveOpen is true, so disposing the GZipStream does not close the transport's
            // stream.
            return _innerEncoder.ReadMessage(new GZipStream(stream, CompressionMode.Decompress, true), maxSizeOfHeaders, _innerEncoder.ContentType);
        }

        public override ArraySegment<byte> WriteMessage(Message message, int maxMessageSize, BufferManager bufferManager, int messageOffset)
        {
            // The inner encoder writes at offset 0; messageOffset is applied only to the
            // compressed result. maxMessageSize therefore limits the uncompressed size.
            ArraySegment<byte> plain = _innerEncoder.WriteMessage(message, maxMessageSize, bufferManager, 0);
            byte[] compressed;
            using (var result = new MemoryStream())
            {
                // The GZipStream must be disposed before ToArray, or the final block and gzip
                // footer would be missing. leaveOpen keeps result readable afterwards.
                using (var gzip = new GZipStream(result, CompressionMode.Compress, true))
                {
                    gzip.Write(plain.Array, plain.Offset, plain.Count);
                }
                compressed = result.ToArray();
            }
            bufferManager.ReturnBuffer(plain.Array);

            // Reserves room for the offset. With messageOffset 10 and 200 compressed bytes, the
            // buffer holds at least 210 bytes, the data sits at positions 10 to 209, and the
            // segment is (pooled, 10, 200).
            byte[] pooled = bufferManager.TakeBuffer(messageOffset + compressed.Length);
            Array.Copy(compressed, 0, pooled, messageOffset, compressed.Length);
            return new ArraySegment<byte>(pooled, messageOffset, compressed.Length);
        }

        public override void WriteMessage(Message message, Stream stream)
        {
            // Disposing writes the gzip footer; leaveOpen leaves the transport's stream open for
            // the caller.
            using (var gzip = new GZipStream(stream, CompressionMode.Compress, true))
            {
                _innerEncoder.WriteMessage(message, gzip);
            }
        }
    }
}
