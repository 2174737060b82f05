/*
 * Models one bounded chunk of payload made of a flag field, a size field and a data buffer,
 * written in that order after an optional header. ReadChunk fills the buffer from raw input and
 * sets the flag and size from how much it read. LoadFromStream and SaveToStream move the three
 * fields through a stream. Flag and size are kept as encoded bytes through RecordFieldCodec, so
 * their getters decode them on every call.
 */
using System;
using System.IO;
using System.Diagnostics;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Exceptions;

namespace CyneRa.PelleRio.Internal
{
  sealed partial class DataChunk : AwnObject
  {
    /// <summary>
    /// Upper bound on the buffer length, enforced by the Data setter, ReadChunk and LoadFromStream.
    /// </summary>
    private const int MaxChunkSize = 0x000FA6;

    private readonly byte[] sizeBytes;
    private readonly byte[] flagBytes;
    private byte[] dataBuffer;

    private byte[] Data
    {
      set
      {
        Int32 size;
        // Longer input is cut to MaxChunkSize bytes, and only the leading bytes are copied.
        if (value.Length <= MaxChunkSize)
        {
          size = value.Length;
        }
        else
        {
          size = MaxChunkSize;
        }

        dataBuffer = new Byte[size];

        Array.Copy(value, dataBuffer, size);
      }

      get { return dataBuffer; }
    }

    /// <summary>
    /// Encoding failures are written to trace output and not passed to the caller.
    /// </summary>
    public void SetUncompressedSize(Int32 size)
    {
      try
      {
        RecordFieldCodec.WriteInt32(size, sizeBytes);
      }
      catch (AwnIllegalNumberException ex)
      {
        Trace.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(0) + ex.Message);
        Trace.Write(ex.StackTrace);
      }
    }

    /// <summary>
    /// Returns 0 when decoding fails, after tracing the error.
    /// </summary>
    public Int32 GetUncompressedSize()
    {
      try
      {
        return RecordFieldCodec.ReadInt32(sizeBytes);
      }
      catch (AwnIllegalNumberException ex)
      {
        Trace.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(4) + ex.Message);
        Trace.Write(ex.StackTrace);

        return 0x000000;
      }
    }

    public void SetCompression(DataChunkFlag compression)
    {
      RecordFieldCodec.WriteChar((Char)compression, flagBytes);
    }

    public DataChunkFlag GetCompression()
    {
      return (DataChunkFlag)RecordFieldCodec.ReadChar(flagBytes);
    }

    public override Object Clone()
    {
      return new DataChunk(this);
    }

    public Boolean ReadChunk(Stream stream)
    {
      Int64 remaining;
      Int32 size;

      // Only the bytes from the current position to the end count, so 10 remaining bytes give a
      // 10-byte buffer.
      remaining = stream.Length - stream.Position;

      if (remaining >= MaxChunkSize)
      {
        size = MaxChunkSize;
      }
      else
      {
        size = (Int32)remaining;
      }

      dataBuffer = new Byte[size];

      // An empty remainder still yields a chunk that is flagged, sized and reported as read.
      if (size > 0x000000)
      {
        // A single Read call must return the full size, and a short read fails the chunk.
        if (stream.Read(dataBuffer, 0x000000, size) != size)
        {
          return false;
        }
      }

      // A full-size chunk gets flag N and a shorter one gets E, so E means the input ran out
      // before the limit.
      SetCompression(size == MaxChunkSize ? DataChunkFlag.N : DataChunkFlag.E);
      SetUncompressedSize(size);

      return true;
    }

    public override Boolean LoadFromStream(Stream stream, Boolean withHeader)
    {
      // When this check returns true, the header, flag and size are not read, and the existing
      // buffer is refilled at its current length.
      if (!HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL(0x00000000))
      {
        if ((withHeader) && (!Header.LoadFromStream(stream)))
          return false;

        if (!AwnHeader.ReadFully(stream, flagBytes))
          return false;

        if (!AwnHeader.ReadFully(stream, sizeBytes))
          return false;

        Int32 uncompressedSize = GetUncompressedSize();

        // Rejects decoded sizes outside 0 to MaxChunkSize before any allocation.
        if ((uncompressedSize < 0x000000) || (uncompressedSize > MaxChunkSize))
          return false;

        // Reuses the buffer when its length already matches the decoded size.
        if ((dataBuffer == null) || (dataBuffer.Length != GetUncompressedSize()))
        {
          dataBuffer = new Byte[GetUncompressedSize()];
        }
      }

      if (dataBuffer.Length == 0x000000)
        return true;

      Int32 totalRead = stream.Read(dataBuffer, 0x000000, dataBuffer.Length);

      // Keeps reading until the decoded size is reached, and a zero-byte read means the stream
      // ended early, so the load fails.
      while (totalRead != GetUncompressedSize())
      {
        Int32 bytesRead = stream.Read(dataBuffer, totalRead, GetUncompressedSize() - totalRead);

        if (bytesRead == 0x000000)
          return false;

        totalRead += bytesRead;
      }

      return true;
    }

    public void WriteData(Stream stream)
    {
      stream.Write(dataBuffer, 0x000000, dataBuffer.Length);
    }

    public override void SaveToStream(Stream stream, Boolean withHeader)
    {
      if (withHeader)
        Header.SaveToStream(stream);

      // Fields are written in the same order LoadFromStream reads them: flag, size, then data.
      stream.Write(flagBytes, 0x000000, flagBytes.Length);
      stream.Write(sizeBytes, 0x000000, sizeBytes.Length);
      stream.Write(dataBuffer, 0x000000, dataBuffer.Length);
    }

    public override String ToString()
    {
      String text;

      text = Header.ToString();

      // Appends one of two looked-up strings chosen by the flag, then another looked-up string
      // followed by the decoded size.
      if (GetCompression() == DataChunkFlag.N)
      {
        text += HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(8);
      }
      else
      {
        text += HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(12);
      }

      text += HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(16) + GetUncompressedSize();

      return text;
    }
  }
}
