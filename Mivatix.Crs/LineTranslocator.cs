/*
 * Offsets an open polyline or a closed polygon sideways by a given distance and returns the new
 * point list. Translocate checks the input and then picks a strategy. Two points form a single
 * segment. A first point equal to the last marks a polygon. Anything else is an open polyline. The
 * polyline and polygon paths work in passes of at most STEPSIZE, and each pass consumes the result
 * of the previous one. A pass shifts every segment on its own, joins the loose ends at each corner
 * and then cuts out any loops. Polylines also trim end segments ("whiskers") before the join.
 */
namespace Mivatix.Crs {
    using System;
    using System.Collections.Generic;


    /// <summary>
    /// Creates a translocation from an input list of <see cref="Cartesian" /> coordinates.
    /// </summary>
    /// <remarks>
    /// The translocator currently has only one method to construct a translocated result.
    /// The method treats a polygon and an arbitrary polyline differently.
    /// </remarks>
    public static class LineTranslocator {

        /// <summary>
        /// Largest offset applied in one pass. For example, an offset of 45 runs two passes of 20
        /// and then one of 5.
        /// </summary>
        private const float STEPSIZE = 20.0f;
        private const float ARC_THRESHOLD = 2.0f;
        /// <summary>
        /// Gap between two shifted segment ends above which the corner is filled with a Bezier
        /// curve instead of a single intersection point.
        /// </summary>
        private const float CHORD_THRESHOLD = 2.0f;

        /// <summary>
        /// Translocates a set of <see cref="Cartesian" /> coordinates.
        /// </summary>
        /// <param name="input">A set of coordinate tuples that will be translocated.</param>
        /// <param name="offset">Specifies the translocation offset. If the input set forms a polygon,
        /// a positive offset will create an inward translocation (e.g. Upper Border)
        /// while a negative offset creates an outward translocation (e.g. Lower Border).</param>
        /// <returns>A list of <see cref="Cartesian" /> coordinates that represents the translocation.</returns>
        public static Cartesian[] Translocate(Cartesian[] input, float offset) {
            int nrOverlapping;
            Cartesian[] output;

            if (input == null)
                throw new System.ArgumentException("Input coordinates not set.");
            if (input.Length < 2)
                throw new System.ArgumentException("Insufficient input coordinates.");
            // The input is passed by ref, so the array seen by the self-intersection test and by
            // the dispatch below may already have been replaced by this call.
            nrOverlapping = CrsDefs.RemoveDuplicates(ref input);
            if (CrsDefs.IsSelfIntersecting(input))
                throw new System.ArgumentException("Input line is self intersecting.");
            // A zero offset returns the (possibly de-duplicated) input array itself rather than a
            // copy.
            if (offset == 0.0f)
                return input;

            // The polygon test uses the struct's exact component equality, so a ring whose last
            // point differs only slightly from its first is handled as an open polyline.
            if (input.Length == 2)
                output = TranslocateLineSegment(input, offset);
            else if (input[0] == input[input.Length - 1])
                output = TranslocatePolygon(input, offset);
            else
                output = TranslocatePolyline(input, offset);

            if (output == null)
                throw new System.Exception("The resulting translocated line is invalid");

            return output;

        }

        private static Cartesian[] TranslocateLineSegment(Cartesian[] input, float offset) {
            return CrsDefs.TranslateLineSegment(input, offset);
        }

        private static Cartesian[] TranslocatePolyline(Cartesian[] input, float offset) {
            int i, repeat;
            float stepOffset, remainder;
            Cartesian[] replacement;
            Cartesian[] current = input;

            // C# % keeps the sign of the dividend, so the remainder carries the offset's
            // direction. An offset of -45 gives repeat 2, stepOffset -20 and remainder -5. An
            // offset of 40 gives remainder 0, so no extra pass runs.
            repeat = (int)(System.Math.Abs(offset) / STEPSIZE);
            stepOffset = (offset < 0) ? -STEPSIZE : STEPSIZE;
            remainder = offset % STEPSIZE;

            for (i = 0; i < repeat; i++) {
                replacement = TranslateAllSegments(current, stepOffset);
                try {
                    // RemoveWhiskers assigns both ref arrays only at its end, so if it throws, the
                    // pass continues with the untrimmed arrays. Errors while connecting are logged
                    // and rethrown.
                    RemoveWhiskers(ref replacement, ref current);
                }
                catch (Exception e) {
                    System.Console.WriteLine(string.Format("Error in RemoveWhiskers(): {0}", e.Message));
                }
                try {
                    current = ConnectTranslatedSegments(replacement, current, System.Math.Abs(stepOffset), false);
                }
                catch (Exception e) {
                    System.Console.WriteLine(string.Format("Error in ConnectTranslatedSegments(): {0}", e.Message));
                    throw;
                }
                // Each pass works on the joined and loop-free result of the previous one, so
                // corners are re-joined at every step of STEPSIZE.
                current = RemoveCusps(current, false);
            }
            if (remainder != 0) {
                replacement = TranslateAllSegments(current, remainder);
                try {
                    RemoveWhiskers(ref replacement, ref current);
                }
                catch (Exception e) {
                    System.Console.WriteLine(string.Format("Error in RemoveWhiskers(): {0}", e.Message));
                }
                try {
                    current = ConnectTranslatedSegments(replacement, current, System.Math.Abs(remainder), false);
                }
                catch (Exception e) {
                    System.Console.WriteLine(string.Format("Error in ConnectTranslatedSegments(): {0}", e.Message));
                    throw;
                }
                current = RemoveCusps(current, false);
            }

            return current;
        }

        /// <summary>
        /// Same pass structure as the polyline path, but without whisker trimming and with
        /// isPolygon set, so that joining wraps around the closing corner and loops may be resolved
        /// by keeping either side.
        /// </summary>
        private static Cartesian[] TranslocatePolygon(Cartesian[] input, float offset) {
            int i, repeat;
            float stepOffset, remainder;
            Cartesian[] replacement;
            Cartesian[] current = input;

            repeat = (int)(System.Math.Abs(offset) / STEPSIZE);
            stepOffset = (offset < 0) ? -STEPSIZE : STEPSIZE;
            remainder = offset % STEPSIZE;

            for (i = 0; i < repeat; i++) {
                replacement = TranslateAllSegments(current, stepOffset);
                current = ConnectTranslatedSegments(replacement, current, System.Math.Abs(stepOffset), true);
                current = RemoveCusps(current, true);

            }
            if (remainder != 0) {
                replacement = TranslateAllSegments(current, remainder);
                current = ConnectTranslatedSegments(replacement, current, System.Math.Abs(remainder), true);
                current = RemoveCusps(current, true);
            }

            return current;
        }

        /// <summary>
        /// For n points, this produces 2(n-1) points, where output[2i] and output[2i+1] are the
        /// shifted ends of segment i. With 4 input points, that gives 3 segments and 6 output
        /// points. Neighbouring segments no longer share a point afterwards, which is why the
        /// connect step follows.
        /// </summary>
        private static Cartesian[] TranslateAllSegments(Cartesian[] input, float offset) {
            int i, j, nrExposedSegments;
            // One scratch array is reused for every segment. The translated ends are copied into
            // output right away.
            Cartesian[] segmentParams = new Cartesian[2];
            Cartesian[] translatedParams;
            Cartesian[] output;

            nrExposedSegments = input.Length - 1;

            output = new Cartesian[2 * nrExposedSegments];
            for (i = 0, j = 0; i < nrExposedSegments; i++) {
                segmentParams[0] = input[i];
                segmentParams[1] = input[i + 1];
                translatedParams = CrsDefs.TranslateLineSegment(segmentParams, offset);
                output[j] = translatedParams[0];
                output[j + 1] = translatedParams[1];
                j += 2;
            }

            return output;
        }

        /// <summary>
        /// Walks the endpoint pairs two at a time and joins segment (i, i+1) to the next one. For a
        /// polyline of 6 points (3 segments), iterations is 3, so i takes the values 0 and 2: two
        /// inner corners. For a polygon, iterations is Length-1, so i also reaches the last pair.
        /// With 6 points at i = 4, iPlusTwo is 0 and iPlusFour is 1, which joins the closing corner
        /// to the first segment.
        /// </summary>
        private static Cartesian[] ConnectTranslatedSegments(Cartesian[] input, Cartesian[] reference, float radius, bool isPolygon) {
            int i, iterations, iPlusTwo, iPlusFour;
            Cartesian coord;
            Cartesian[] output;
            List<Cartesian> resultList = new List<Cartesian>();

            if (isPolygon)
                iterations = input.Length - 1;
            else
                iterations = input.Length - 3;

            // Add borders first point except when it is a closed polygon
            if (!isPolygon)
                resultList.Add(input[0]);

            // Loop through translated coordinates
            i = 0;
            while (i < iterations) {
                // Determine indexes
                iPlusTwo = (i + 2) % input.Length;
                iPlusFour = (i + 3) % input.Length;

                Cartesian[] paramsS1 = new Cartesian[] { input[i], input[i + 1] };
                Cartesian[] paramsS2 = new Cartesian[] { input[iPlusTwo], input[iPlusFour] };

                // Calculate intersection terms
                double[] terms = CrsDefs.IntersectionTerms(paramsS1, paramsS2);
                // t and u locate the crossing of the two infinite lines along the first and second
                // segment. Values in 0 to 1 place it on the segment itself.
                double t = terms[0] / terms[2];
                double u = terms[1] / terms[2];

                // & binds tighter than &&, so this reads as (t within 0..1) && (u within 0..1).
                // The segments overlap at an inner corner, and their crossing replaces both loose
                // ends.
                if (t >= 0 & t <= 1 && u >= 0 & u <= 1) {
                    // Intersection inside both segments

                    // Add intersection coord.
                    resultList.Add(CrsDefs.IntersectionCoord(terms, input[i]));
                }
                else if (t > 1 && u < 0) {
                    // Intersection lies ahead and behind

                    double chord = CrsDefs.Distance2D(input[i + 1], input[iPlusTwo]);
                    // In this case, t > 1 and u < 0: the lines meet past the first segment's end
                    // and before the second segment's start. This is an outer corner with a gap.
                    Cartesian intersect = CrsDefs.IntersectionCoord(terms, input[i]);

                    // For large chords we will smooth out the 'edge'
                    if (chord > CHORD_THRESHOLD){
                        Cartesian[] controlPoints = new Cartesian[] { input[i + 1], intersect, input[iPlusTwo] };
                        // The Bezier runs from the first segment's end, pulled toward the
                        // crossing, to the second segment's start. A chord of 7 gives 3 steps.
                        int nrSteps = (int)(chord / 2);
                        Cartesian[] params2Curve = CrsDefs.QuadraticBezier(controlPoints,nrSteps);
                        for (int j = 0; j < params2Curve.Length; j++)
                        {
                            resultList.Add(params2Curve[j]);
                        }
                       
                    }
                    else
                    {
                        resultList.Add(intersect);
                    }
                }
                else {
                    // Intersection lies ahead
                    resultList.Add(input[i + 1]);
                    // Any other crossing position bridges the corner with a straight piece between
                    // the two ends.
                    resultList.Add(input[iPlusTwo]);

                }

                // Step to next
                i += 2;

            } // ENDFOR

            // Add borders last point in case of non-closed polygon
            if (!isPolygon)
                resultList.Add(input[input.Length - 1]);

            // Add last unipat point to create a closed polygon
            if (isPolygon) {
                // In polygon mode, no first point was added before the loop. The ring is closed
                // here by repeating the first joined point if needed.
                if (!resultList[0].Equals(resultList[resultList.Count - 1]))
                    resultList.Add(resultList[0]);
            }

            // Copy List to Array
            output = resultList.ToArray();

            return output;
        }


        /// <summary>
        /// Calculates a set of points that are used to fit an arc. The angle and the arc's radius should be smaller than 90 degrees.
        /// </summary>
        /// <remarks>
        /// Arcs are not used currently.
        /// </remarks>
        /// <param name="p1"></param>
        /// <param name="center"></param>
        /// <param name="p2"></param>
        /// <param name="radius"></param>
        /// <param name="arcAngle"></param>
        /// <returns></returns>
        private static Cartesian[] CalculateArcCoordinates(Cartesian p1, Cartesian center, Cartesian p2, float radius, double arcAngle)
        {
            // The arc is sampled from a heading measured about center. Positions use X =
            // sin(heading) and Y = cos(heading), so heading 0 points along +Y. Z stays 0.
            int i;
            int direction = -1;
            double arcLength = arcAngle * radius;
            // One sample per 2 units of arc length, with at least one sample.
            int nrSegments = (int)(arcLength / 2);

            // The turn is taken as positive only when adding arcAngle to h1 lands on h2 (to 6
            // decimals, modulo 2π). Otherwise the headings step negatively.
            if (nrSegments == 0)
                nrSegments = 1;

            // Calculate heading from center to p1 and center to p2
            double h1 = CrsDefs.LineHeading(center, p1);
            double h2 = CrsDefs.LineHeading(center, p2);

            // Find turn direction
            if (System.Math.Round((h1 + arcAngle) % (2 * System.Math.PI), 6) == System.Math.Round(h2, 6))
                direction = 1;

            // Divide total arc-angle in a number of equal segments
            double segmentAngle = arcAngle / (nrSegments + 1);

            // Calculate local arc-coordinates
            Cartesian[] result = new Cartesian[nrSegments];
            // Dividing by nrSegments+1 leaves out both end headings. For arcAngle π/2 and radius
            // 4, arcLength is about 6.28, giving 3 samples at h1 ± π/8, π/4 and 3π/8.
            for (i = 1; i <= nrSegments; i++)
            {
                double segmentHeading = h1 + (i * direction * segmentAngle);
                // Adding 2π before the modulo keeps negative headings in the range 0 to 2π.
                segmentHeading = (segmentHeading + 2.0 * System.Math.PI) % (2.0 * System.Math.PI);
                result[i - 1].X = center.X + (radius * System.Math.Sin(segmentHeading));
                result[i - 1].Y = center.Y + (radius * System.Math.Cos(segmentHeading));
            }

            return result;
        }

        /// <summary>
        /// The shifted segments (as pairs) and the reference points are copied into lists so that
        /// both can shrink together. Each removed pair also drops one reference point, which keeps
        /// 2(n-1) input points for n reference points. For example, 8 and 5 become 6 and 4.
        /// </summary>
        private static void RemoveWhiskers(ref Cartesian[] input, ref Cartesian[] reference) {
            int i;
            bool accepted = false;
            List<Cartesian> inputList = new List<Cartesian>();
            List<Cartesian> referenceList = new List<Cartesian>();
            Cartesian[] paramsS1;
            Cartesian[] paramsS2;

            for (i = 0; i < input.Length; i++)
                inputList.Add(input[i]);
            for (i = 0; i < reference.Length; i++)
                referenceList.Add(reference[i]);


            // Remove FORWARD WHISKERS iteratively until nothing is changed anymore
            do {
                // Fewer than 4 points means fewer than two segments, so there is nothing to
                // compare against.
                int iterations = inputList.Count - 1;
                if (iterations < 3)
                    break;

                paramsS1 = new Cartesian[] { inputList[0], inputList[1] };
                // The first shifted segment is tested against every later pair. A crossing before
                // its start (t < 0) that falls strictly inside a later segment marks it for
                // removal. The scan then restarts on the shortened list, until a full scan finds
                // nothing.
                for (i = 2; i < iterations; i = i + 2) {
                    accepted = true;
                    // Calc. intersection
                    paramsS2 = new Cartesian[] { inputList[i], inputList[i + 1] };
                    double[] terms = CrsDefs.IntersectionTerms(paramsS1, paramsS2);
                    double t = terms[0] / terms[2];
                    if (t >= 0.0)
                        continue;

                    double u = terms[1] / terms[2];

                    if (u > 0 && u < 1) {
                        // Inside endpoint of translated original

                        // Remove whisker
                        inputList.RemoveRange(0, 2);
                        referenceList.RemoveRange(0, 1);

                        accepted = false;
                        break;
                    }
                } // END FOR

            } while (!accepted);


            // Remove BACKWARD WHISKERS iteratively until nothing is changed anymore
            do {
                int iterations = inputList.Count - 1;
                int referenceIterations = referenceList.Count - 1;
                if (iterations < 3)
                    break;

                // Mirror of the forward pass. The last segment is taken reversed, from the last
                // point back, and compared with earlier pairs, also reversed. A hit drops the last
                // pair and the last reference point.
                paramsS1 = new Cartesian[] { inputList[iterations], inputList[iterations - 1] };
                for (i = iterations - 2; i > 0; i = i - 2) {
                    accepted = true;
                    // Calc. intersection
                    paramsS2 = new Cartesian[] { inputList[i], inputList[i - 1] };
                    double[] terms = CrsDefs.IntersectionTerms(paramsS1, paramsS2);
                    double t = terms[0] / terms[2];
                    if (t >= 0.0)
                        continue;

                    double u = terms[1] / terms[2];

                    if (u > 0 && u < 1) {
                        // endpoint of original inside endpoint of translated

                        // Remove whisker
                        inputList.RemoveRange(iterations - 1, 2);
                        referenceList.RemoveRange(referenceIterations, 1);

                        accepted = false;
                        break;
                    }
                } // END FOR

            } while (!accepted);

            input = inputList.ToArray();
            reference = referenceList.ToArray();

        }

        /// <summary>
        /// Scans each segment i against later, non-adjacent segments for a strict crossing, where
        /// both parameters lie strictly between 0 and 1, so touching endpoints do not count. Only
        /// the first crossing found is used. j starts at i+2, so deleteCount stays 0 only when
        /// nothing was found.
        /// </summary>
        private static Cartesian[] RemoveCusps(Cartesian[] input, bool isPolygon) {
            int i, j, deleteCount;
            Cartesian intersect = new Cartesian();
            List<Cartesian> resultList = new List<Cartesian>();
            Cartesian[] paramsS1;
            Cartesian[] paramsS2;
            Cartesian[] result;

            // Convert input-array to List
            for (i = 0; i < input.Length; i++)
                resultList.Add(input[i]);

            // Start checking
            i = 0;
            // The count is re-read on every check because the list shrinks while it is scanned.
            // After a cut, i is not advanced, so the same segment is tested again.
            while (i < resultList.Count - 1) {
                paramsS1 = new Cartesian[] { resultList[i], resultList[i + 1] };
                deleteCount = 0;
                for (j = i + 2; j < resultList.Count-1; j++) {
                    paramsS2 = new Cartesian[] { resultList[j], resultList[j + 1] };
                    double[] terms = CrsDefs.IntersectionTerms(paramsS1, paramsS2);

                    double t = terms[0] / terms[2];
                    if (t > 0.0 & t < 1.0) {
                        double u = terms[1] / terms[2];
                        if (u > 0.0 & u < 1.0) {
                            // Intersection found
                            deleteCount = j;
                            intersect = CrsDefs.IntersectionCoord(terms, resultList[i]);
                            break;
                        }
                    }

                } // END FOR


                // Intersection found?
                if (deleteCount != 0) {
                    // chain counts points i+1..j inside the loop, and inverseChain counts the
                    // rest. Polylines always cut the loop out. For example, 7 points with i = 1
                    // and j = 4 lose indices 2..4, and one crossing point is inserted, leaving 5.
                    int chain = deleteCount - i;
                    int inverseChain = resultList.Count - deleteCount + i;

                    if ((chain <= inverseChain) | !isPolygon) {
                        // Keep main chain
                        resultList.RemoveRange(i + 1, deleteCount - i);
                        resultList.Insert(i + 1, intersect);
                    }
                    else {
                        // Keep inverse chain (polygons only)
                        resultList.RemoveRange(deleteCount + 1, resultList.Count - (deleteCount + 1));
                        resultList.RemoveRange(0, i + 1);
                        resultList.Insert(0, intersect);
                        resultList.Add(intersect);
                        i = 0;
                    }
                }
                else {
                    i++;
                }

            } // ENDWHILE

            // Add last unipat point to create a closed polygon
            if (isPolygon) {
                // Cuts can remove the duplicated closing point, so it is restored here for
                // polygons.
                if (!resultList[0].Equals(resultList[resultList.Count - 1])) {
                    resultList.Add(resultList[0]);
                }
            }
            result = resultList.ToArray();

            return result;
        }

    }
}
