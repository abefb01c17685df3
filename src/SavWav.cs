/*
 * Writes an AudioClip to a 16-bit PCM WAV file under the persistent data path and opens the native
 * share sheet for it, and trims quiet samples from the ends of a clip. Save first reserves 44 zero
 * bytes, appends the converted sample data, then seeks back and writes the real header, because
 * the RIFF chunk size depends on the final file length. The TrimSilence overloads read a clip's
 * interleaved samples into a list, cut leading and trailing values whose magnitude is at or below
 * min, and build a new clip from what is left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using NativeSharing = NativeShare;

public static class SavWav
{
    const int HEADER_SIZE = 44;

    public static bool Save(string filename, AudioClip clip, string aciklama)
    {
        // A name like take1 becomes take1.wav; the check ignores case, so A.WAV is kept as it is.
        if (!filename.ToLower().EndsWith(".wav"))
        {
            filename += ".wav";
        }
        
        var filepath = Path.Combine(Application.persistentDataPath, filename);

        // Creates any subfolder named inside filename; an existing folder is left alone.
        Directory.CreateDirectory(Path.GetDirectoryName(filepath));

        using (var fileStream = CreateEmpty(filepath))
        {
            ConvertAndWrite(fileStream, clip);

            WriteHeader(fileStream, clip);
        }

        NativeSharing nativeShare = new NativeSharing();

        nativeShare.AddFile(filepath).SetSubject("CaltarelKids English").SetText(aciklama).SetCallback((result, shareTarget) => Debug.Log("Payla?ma durumu: " + result + ", se?ilen uygulama: " + shareTarget)).Share();

        // Reaching this line means the file was written; write failures surface as exceptions from
        // the stream rather than as false.
        return true;
    }

    public static AudioClip TrimSilence(AudioClip clip, float min)
    {
        // clip.samples counts frames; the data holds one value per channel in each.
        var samples = new float[clip.samples * clip.channels];

        clip.GetData(samples, 0);

        return TrimSilence(new List<float>(samples), min, clip.channels, clip.frequency);
    }

    public static AudioClip TrimSilence(List<float> samples, float min, int channels, int hz)
    {
        return TrimSilence(samples, min, channels, hz, false, false);
    }

    public static AudioClip TrimSilence(List<float> samples, float min, int channels, int hz, bool _3D, bool stream)
    {
        int i;

        for (i = 0; i < samples.Count; i++)
        {
            if (Mathf.Abs(samples[i]) > min)
            {
                break;
            }
        }

        // i is the first loud value, or Count when none is loud, which empties the list.
        samples.RemoveRange(0, i);

        // After the first trim, index 0 is loud whenever the list is non-empty, so the backward
        // scan stops at 1.
        for (i = samples.Count - 1; i > 0; i--)
        {
            if (Mathf.Abs(samples[i]) > min)
            {
                break;
            }
        }

        // The last loud value at i stays; only what follows it goes.
        samples.RemoveRange(i + 1, samples.Count - i - 1);

        // Length is given in frames, so the value count is divided by channels; for example, 2000
        // stereo values give 1000 frames.
        var clip = AudioClip.Create("TempClip", samples.Count / channels, channels, hz, stream);

        clip.SetData(samples.ToArray(), 0);

        return clip;
    }

    static FileStream CreateEmpty(string filepath)
    {
        // FileMode.Create replaces any existing file with the same name.
        var fileStream = new FileStream(filepath, FileMode.Create);
        byte emptyByte = new byte();

        for (int i = 0; i < HEADER_SIZE; i++) //preparing the header
        {
            fileStream.WriteByte(emptyByte);
        }
        
        return fileStream;
    }

    static void ConvertAndWrite(FileStream fileStream, AudioClip clip)
    {
        var samples = new float[clip.samples * clip.channels];

        clip.GetData(samples, 0);

        Int16[] intData = new Int16[samples.Length];
        //converting in 2 float[] steps to Int16[], //then Int16[] to Byte[]

        Byte[] bytesData = new Byte[samples.Length * 2];
        //bytesData array is twice the size of
        //dataSource array because a float converted in Int16 is 2 bytes.

        int rescaleFactor = 32767; //to convert float to Int16

        for (int i = 0; i < samples.Length; i++)
        {
            // Each float in the range -1 to 1 is scaled and truncated to a short, so 0.5 becomes
            // 16383. BitConverter uses the machine's byte order, which is little-endian on common
            // platforms, as WAV expects.
            intData[i] = (short)(samples[i] * rescaleFactor);
            Byte[] byteArr = new Byte[2];
            byteArr = System.BitConverter.GetBytes(intData[i]);
            byteArr.CopyTo(bytesData, i * 2);
        }

        fileStream.Write(bytesData, 0, bytesData.Length);
    }

    static void WriteHeader(FileStream fileStream, AudioClip clip)
    {
        var hz = clip.frequency;
        var channels = clip.channels;
        var samples = clip.samples;

        fileStream.Seek(0, SeekOrigin.Begin);

        Byte[] riff = System.Text.Encoding.UTF8.GetBytes("RIFF");
        fileStream.Write(riff, 0, 4);

        // The chunk size is the total length minus the 8 bytes of RIFF and this field. For one
        // second of mono at 44100 Hz, the file holds 44 + 88200 bytes, giving 88236.
        Byte[] chunkSize = System.BitConverter.GetBytes(fileStream.Length - 8);
        fileStream.Write(chunkSize, 0, 4);

        Byte[] wave = System.Text.Encoding.UTF8.GetBytes("WAVE");
        fileStream.Write(wave, 0, 4);

        Byte[] fmt = System.Text.Encoding.UTF8.GetBytes("fmt ");
        fileStream.Write(fmt, 0, 4);

        // 16 is the fmt chunk length for PCM, and the format code 1 that follows marks
        // uncompressed PCM.
        Byte[] subChunk1 = System.BitConverter.GetBytes(16);
        fileStream.Write(subChunk1, 0, 4);

        UInt16 one = 1;

        Byte[] audioFormat = System.BitConverter.GetBytes(one);
        fileStream.Write(audioFormat, 0, 2);

        // channels is an int, so GetBytes yields 4 bytes and only the first 2 are written; on
        // little-endian machines those hold the value.
        Byte[] numChannels = System.BitConverter.GetBytes(channels);
        fileStream.Write(numChannels, 0, 2);

        Byte[] sampleRate = System.BitConverter.GetBytes(hz);
        fileStream.Write(sampleRate, 0, 4);

        Byte[] byteRate = System.BitConverter.GetBytes(hz * channels * 2); // sampleRate * bytesPerSample*number of channels, here 44100*2*2
        fileStream.Write(byteRate, 0, 4);

        // blockAlign is bytes per frame, 2 per value times channels, so 4 for stereo.
        UInt16 blockAlign = (ushort)(channels * 2);
        fileStream.Write(System.BitConverter.GetBytes(blockAlign), 0, 2);

        UInt16 bps = 16;
        Byte[] bitsPerSample = System.BitConverter.GetBytes(bps);
        fileStream.Write(bitsPerSample, 0, 2);

        Byte[] datastring = System.Text.Encoding.UTF8.GetBytes("data");
        fileStream.Write(datastring, 0, 4);

        // The data size in bytes is frames times channels times 2, matching what ConvertAndWrite
        // wrote.
        Byte[] subChunk2 = System.BitConverter.GetBytes(samples * channels * 2);
        fileStream.Write(subChunk2, 0, 4);
    }
}
