/*
 * Smooths the edges of a decoded transmission in 16-bit PCM by replacing its first or last samples
 * with a straight ramp from zero, which rises in fixed integer steps until it meets the signal.
 * FadeInSamples ramps from the start and TrailOffSamples from the end. Each picks its direction
 * from the sign of its edge sample and sizes the step from the smallest magnitude of that sign,
 * found by the private scan helpers.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Dratavo.SocketMessages;
using Dratavo.Voice.Client;
using Dratavo.Voice.Contracts;
using Dratavo.Voice.Core.Audio;
using Dratavo.Voice.Core.Audio.Opus;
using static Common.Radium;
namespace Common
{
    /// <summary>
    /// Holds only static helpers; the constructor does nothing.
    /// </summary>
    public class AudioUtility
    {
        public AudioUtility()
        {
        }

        /// <summary>
        /// Computes the minimum positive sample present in the specified buffer.
        /// </summary>
        /// <returns>The minimum positive sample.</returns>
        /// <param name="buffer">Buffer.</param>
        private static short ComputeMinPositiveSample(byte[] buffer)
        {
            // Negative samples are clamped to 0, so any zero or negative sample makes the result
            // 0. Only an all-positive buffer returns its smallest sample, and an empty buffer
            // returns short.MaxValue.
            short minSample = short.MaxValue;
            for (int li = 0; li < buffer.Length; li += 2)
            {
                short value = BitConverter.ToInt16(buffer, li);
                value = value < 0 ? (short)0 : value;
                minSample = System.Math.Min(minSample, value);
            }

            return minSample;
        }

        /// <summary>
        /// Computes the maximum negative sample present in the specified buffer.
        /// </summary>
        /// <returns>The max negative sample.</returns>
        /// <param name="buffer">Buffer.</param>
        private static short ComputeMaxNegativeSample(byte[] buffer)
        {
            // Mirror of the helper above: any zero or positive sample makes the result 0, an
            // all-negative buffer returns the sample nearest zero, and an empty buffer returns
            // short.MinValue.
            short maxSample = short.MinValue;
            for (int li = 0; li < buffer.Length; li += 2)
            {
                short value = BitConverter.ToInt16(buffer, li);
                value = value > 0 ? (short)0 : value;
                maxSample = System.Math.Max(maxSample, value);
            }

            return maxSample;
        }

        /// <summary>
        /// Gets the absolute value of a sample. This takes into account Math.Abs returning the same negative value when it's max value of a short is passed.
        /// </summary>
        /// <returns>The absolute value.</returns>
        /// <param name="value">Value.</param>
        private static short SampleAbs(short value)
        {
            // short.MinValue has no positive short counterpart, so it is first moved to -32767 and
            // the result is 32767.
            if (value == short.MinValue)
            {
                value = short.MinValue + 1;
            }

            return System.Math.Abs(value);

        }

        /// <summary>
        /// Linearly scales each 16 bit PCM sample in the buffer to a signed amplitude. The algorithm used avoids the use of floating point values for
        /// optimal performance. This Method has the potential to produce a buffer with samples that clip.
        /// </summary>
        /// <param name="originalBuffer">PCM encoded buffer.</param>
        public static void FadeInSamples(byte[] originalBuffer)
        {
            // Each sample is a 16-bit byte pair, so a 640-byte buffer has 320 samples; the
            // first-sample read needs at least 2 bytes.
            int numSamples = originalBuffer.Length / 2;

            short epsilon = 16; //Very small value used to jump start a scale operation from 0*epsilon to 1*epsilon i.e something > 0
            short firstSample = BitConverter.ToInt16(originalBuffer, 0);
            short scalingValue = 0;
            // The first sample's sign picks the ramp direction; zero counts as positive.
            if (firstSample >= 0)
            {
                //Buffer is positive tone so we will ramp up from Minimum positive to maxSample
                short minPositiveSample = SampleAbs(ComputeMinPositiveSample(originalBuffer));
                //also note that the epsilon slow start can reach a state where ((sample / numSamples) * (numSamples-1)) == 0)
                //this will result in noise floor of -32767 for the epsilon value so we'll compute it for each buffer
                epsilon = System.Math.Max(epsilon, (short)((minPositiveSample + (numSamples - 1)) / numSamples));

                // The step is the larger of 16 and the ceiling of the smallest magnitude divided
                // by the sample count. With 320 samples and a smallest positive sample of 8010,
                // (8010 + 319) / 320 = 26, so the ramp runs 0, 26, 52 and so on.
                for (int li = 0; li < originalBuffer.Length; li += 2)
                {
                    short value = BitConverter.ToInt16(originalBuffer, li);
                    if (scalingValue + epsilon >= value) //Waveform is at the bottom of it's drop so reset the filter value to 0 pitch offset
                    {
                        // The ramp stops at the first sample it would reach within one step. With
                        // step 16 and samples 100, 200, 30: 100 and 200 become 0 and 16, then 32 +
                        // 16 >= 30 ends the loop, giving 0, 16, 30.
                        break;
                    }

                    // Writes the ramp value back as two bytes, in the same byte order BitConverter
                    // reads.
                    byte[] newVal = BitConverter.GetBytes(scalingValue);
                    originalBuffer[li] = newVal[0];
                    originalBuffer[li + 1] = newVal[1];
                    // scalingValue always stays below the sample that stops the loop, so it cannot
                    // go past short.MaxValue.
                    scalingValue += epsilon;
                }
            }
            else
            {
                //Buffer is negative tone so we will ramp up from Max Negative to minSampleValue
                short maxNegativeSample = SampleAbs(ComputeMaxNegativeSample(originalBuffer));
                //also note that the epsilon slow start can reach a state where ((sample / numSamples) * (numSamples-1)) == 0)
                //this will result in noise floor of -32767 for the epsilon value so we'll compute it for each buffer
                epsilon = System.Math.Max(epsilon, (short)((maxNegativeSample + (numSamples - 1)) / numSamples));

                // The negative case is the same ramp going down (0, -step, -2·step), stopping once
                // one more step would reach the sample.
                for (int li = 0; li < originalBuffer.Length; li += 2)
                {
                    short value = BitConverter.ToInt16(originalBuffer, li);
                    if (scalingValue - epsilon <= value) //Waveform is at the bottom of it's drop so reset the filter value to 0 pitch offset
                    {
                        break;
                    }

                    byte[] newVal = BitConverter.GetBytes(scalingValue);
                    originalBuffer[li] = newVal[0];
                    originalBuffer[li + 1] = newVal[1];
                    // scalingValue stays above the stopping sample, so it cannot go past
                    // short.MinValue.
                    scalingValue -= epsilon;
                }
            }
        }

        /// <summary>
        /// Linearly scales each 16 bit PCM sample in the buffer to a signed amplitude in reverse. The algorithm used avoids the use of floating point values for
        /// optimal performance. This Method has the potential to produce a buffer with samples that clip.
        /// </summary>
        /// <param name="originalBuffer">PCM encoded buffer.</param>
        public static void TrailOffSamples(byte[] originalBuffer)
        {
            // Uses the same ramp as FadeInSamples but walks back from the last sample, so
            // afterwards the buffer ends at exactly 0.
            int numSamples = originalBuffer.Length / 2;

            short epsilon = 16; //Very small value used to jump start a scale operation from 0*epsilon to 1*epsilon i.e something > 0
            short lastSample = BitConverter.ToInt16(originalBuffer, originalBuffer.Length - 2);
            short scalingValue = 0;
            // The last sample's sign picks the direction; zero counts as positive.
            if (lastSample >= 0)
            {
                //Buffer is positive tone so we will ramp up from Minimum positive to maxSample
                short minPositiveSample = SampleAbs(ComputeMinPositiveSample(originalBuffer));
                //also note that the epsilon slow start can reach a state where ((sample / numSamples) * (numSamples-1)) == 0)
                //this will result in noise floor of -32767 for the epsilon value so we'll compute it for each buffer
                epsilon = System.Math.Max(epsilon, (short)((minPositiveSample + (numSamples - 1)) / numSamples));

                // With step 16 and final samples 30, 200, 100: walking from the end, 100 and 200
                // become 0 and 16, and 30 stops the loop, leaving 30, 16, 0.
                for (int li = originalBuffer.Length - 2; li >= 0; li -= 2)
                {
                    short value = BitConverter.ToInt16(originalBuffer, li);
                    if (scalingValue + epsilon >= value) //Waveform is at the bottom of it's drop so reset the filter value to 0 pitch offset
                    {
                        break;
                    }

                    byte[] newVal = BitConverter.GetBytes(scalingValue);
                    originalBuffer[li] = newVal[0];
                    originalBuffer[li + 1] = newVal[1];
                    scalingValue += epsilon;
                }
            }
            else
            {
                //Buffer is negative tone so we will ramp up from Max Negative to minSampleValue
                short maxNegativeSample = SampleAbs(ComputeMaxNegativeSample(originalBuffer));
                //also note that the epsilon slow start can reach a state where ((sample / numSamples) * (numSamples-1)) == 0)
                //this will result in noise floor of -32767 for the epsilon value so we'll compute it for each buffer
                epsilon = System.Math.Max(epsilon, (short)((maxNegativeSample + (numSamples - 1)) / numSamples));

                // The negative tail ramps down toward the signal in the same way and also ends the
                // buffer at 0.
                for (int li = originalBuffer.Length - 2; li >= 0; li -= 2)
                {
                    short value = BitConverter.ToInt16(originalBuffer, li);
                    if (scalingValue - epsilon <= value) //Waveform is at the bottom of it's drop so reset the filter value to 0 pitch offset
                    {
                        break;
                    }

                    byte[] newVal = BitConverter.GetBytes(scalingValue);
                    originalBuffer[li] = newVal[0];
                    originalBuffer[li + 1] = newVal[1];
                    scalingValue -= epsilon;
                }
            }
        }
    }
}
