/*
 * Collects calculated results from lines of text and builds plot data from them. ParseText splits
 * the text on newlines and groups each line's right-hand value by variable and unit in result.
 * Right-side variables that have no result go into uncalculated. The selectable-variable methods
 * read that state to offer input and output choices. A Y-axis label picks one result entry, and
 * each SetGraphAxisYValue call then adds one point per series from the latest result, while
 * SetGraphAxisXValue appends the x value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalcLetter
{
    public class GraphData
    {
        /// <summary>
        /// Holds one entry per distinct variable and unit pair, and its value list holds one number
        /// per matching line, in text order.
        /// </summary>
        public List<ResultParam> result = new List<ResultParam>();
        public List<String> uncalculated = new List<string>();

        public List<double> graph_values_x = new List<double>();
        public String graph_variable_x;
        public List<String> graph_variables_y = new List<String>();
        /// <summary>
        /// Holds one list per series, index-aligned with graph_variables_y, and each list grows by
        /// one point per SetGraphAxisYValue call.
        /// </summary>
        public List<List<double>> graph_values_y = new List<List<double>>();

        public void ParseText(String text)
        {
            result.Clear();
            uncalculated.Clear();

            //input line ごとに処理を行う
            foreach (string line in text.Split('\n'))
            {
                String left, right, unit;
                ParseTex.ParseAnswer(line, out left, out right, out unit);
                if (right != "") // 行の右辺に値が来る場合
                {
                    double value;
                    try
                    {
                        value = double.Parse(right);
                    }
                    catch
                    {
                        // A right side that can't be parsed still records a value as NaN, so the
                        // value count matches the number of lines for that variable.
                        value = double.NaN;
                    }

                    bool find = false;
                    //既出の変数ならば
                    for(int i = 0;i< result.Count;i++)
                    {
                        // New entries are added only when nothing matches, so at most one entry
                        // matches; two lines with variable x, unit cm and values 1 and 2 give one
                        // entry with values [1, 2].
                        if (result[i].variable == left && result[i].unit == unit)
                        {
                            result[i].value.Add(value);
                            find = true;
                        }
                    }
                    //初出の変数ならば
                    if (!find)
                    {
                        ResultParam param = new ResultParam();
                        param.variable = left;
                        param.unit = unit;
                        param.value.Add(value);
                        result.Add(param);
                    }

                }
            }

            uncalculated = ParseTex.GetRightSideVariables(text);
            //unCalculatedの重複要素を削除
            for (int i = 0; i < uncalculated.Count; i++)
            {
                for (int j = 0; j < i; j++)
                {
                    if (uncalculated[i] == uncalculated[j])
                    {
                        uncalculated.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }
            //unCalculatedから計算済みの要素を削除
            for (int i = 0; i < uncalculated.Count; i++)
            {
                // This match ignores unit, so a name that has a result under any unit is dropped.
                for (int j = 0; j < result.Count; j++)
                {
                    if (uncalculated[i] == result[j].variable)
                    {
                        uncalculated.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Reads result and uncalculated, so ParseText must already have run on the current text.
        /// </summary>
        public List<String> GetSelectableInputVariable(String input_text)
        {
            List<String> list = new List<String>();

            String[] text_line = input_text.Split('\n');
            for (int i = 0; i < text_line.Count(); i++)
            {
                String variable = ParseTex.GetNumericalAssignmentVariable(text_line[i]);
                if (variable != "")
                {
                    list.Add(variable);
                }
            }
            list.AddRange(uncalculated);

            //計算済みの要素を削除
            for (int i = 0; i < list.Count; i++)
            {
                for (int j = 0; j < result.Count; j++)
                {
                    if (list[i] == result[j].variable)
                    {
                        list.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }

            //重複要素を削除
            for (int i = 0; i < list.Count; i++)
            {
                for (int j = 0; j < i; j++)
                {
                    if (list[i] == list[j])
                    {
                        list.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }

            return list;
        }

        public List<String> GetSelectableOutputVariable()
        {
            List<String> list = new List<String>();
            for (int i = 0; i < result.Count; i++)
            {
                // These labels are the exact strings SetGraphAxisY compares against, including the
                // space even when unit is empty.
                list.Add(result[i].variable + " " + result[i].unit);
            }
            return list;
        }

        public void SetGraphAxisX(String label)
        {
            graph_variable_x = label;
        }

        public void SetGraphAxisY(String label)
        {
            // Once any series exists, later labels are ignored, and nothing in this class clears
            // graph_variables_y.
            if (graph_variables_y.Count != 0)
            {
                //僅か１本のグラフのみ
                return;
            }
            for (int i = 0; i < result.Count; i++)
            {
                if (label == result[i].variable + " " + result[i].unit)
                {
                    // Makes one series per value of the chosen entry, so a variable with three
                    // matching lines gives three series that share one label.
                    for(int j= 0; j < result[i].value.Count;j++)
                    {
                        graph_variables_y.Add(label);
                        graph_values_y.Add(new List<double>());
                    }
                }
            }
        }

        public void SetGraphAxisXValue(double value)
        {
            graph_values_x.Add(value);
        }

        public void SetGraphAxisYValue()
        {
            for (int i = 0; i < graph_variables_y.Count; i++)
            {
                // Padding with NaN first grows every series by one point, so a series the current
                // result can't fill keeps NaN at this x.
                graph_values_y[i].Add(double.NaN);
            }
            for (int i = 0; i < result.Count; i++)
            {
                // Needs SetGraphAxisY to have added a series; value j of the matching entry goes
                // into the last point of series j.
                if (graph_variables_y[0] == result[i].variable + " " + result[i].unit)
                {
                    for (int j = 0; j < result[i].value.Count; j++)
                    {
                        graph_values_y[j][graph_values_y[j].Count - 1] = result[i].value[j];
                    }
                }
            }
        }
    }
}
