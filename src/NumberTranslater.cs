/*
 * Turns an integer from 0 to 40 into kanji numerals, building the string from the lowest digit up.
 */
using UnityEngine;

public static class NumberTranslater{

    // 整数kansuji変換関数
    public static string toKansuji(int number){
        // Only ones and tens exist in places, so larger numbers return empty.
        if (number > 40) {
            return string.Empty;
        }

        if (number == 0) {
            return "零";
        }

        string [] places = {
            "",
            "拾",
        };

        string [] numbers = {
            "",
            "壱",
            "弍",
            "参",
            "四",
            "五",
            "六",
            "七",
            "八",
            "九",
        };

        string output = string.Empty;
        int place = 0;
        // For 23, digit 3 gives 参, then digit 2 in the tens gives 弍拾, so output is 弍拾参; negative
        // input skips the loop and returns empty.
        while (number > 0) {
            var idx = place % 4;
            var digit = number % 10;

            // A one in the tens writes only 拾, so 15 becomes 拾五.
            if ((idx > 0) && (digit == 1)) {
                output = places[idx] + output;
            }
            else if (digit != 0) {
                output = numbers[digit] + places[idx] + output;
            }

            place++;

            number /= 10;
        }

        return output;
    }
}
