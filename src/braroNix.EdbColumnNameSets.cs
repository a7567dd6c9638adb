/*
 * Maps an Office version number and a section name to a fixed list of column names, each fetched
 * at call time from IntegrityChecker.LookupString by numeric key. The version picks a table: 2003
 * and 2007 share one, 2010 has its own, and 2013 has a smaller one. Within a table, the section
 * name is matched without regard to case against looked-up keys in a fixed order, and the first
 * match returns its list. Unmatched sections, any other version and any exception all end in the
 * same one-element fallback array holding an empty string. Nothing is kept between calls, and the
 * only class members read are ColumnKeys and DefaultTableNames, both in the 2010 branch.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Aspose.Email.Mapi;
using System.Net.NetworkInformation;
using MarkupConverter;
using System.Runtime.CompilerServices;
using App.Integrity;

namespace braroNix
{
    public partial class braroNix : Form
    {

        /// <summary>
        /// NoInlining stops the JIT from folding this method into its callers, so it always runs as
        /// its own call with its own stack frame. The method returns a list of column names for a
        /// given officeVersion and sectionName. Callers should expect a non-empty array in every
        /// case, because misses and errors return the one-element fallback rather than null or an
        /// empty array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string[] GetColumnNames(int officeVersion, string sectionName, string option)
        {
            // Fallback result, built before the try so that the fall-through path and the
            // swallowed-exception path return the same object. Its Length is 1, not 0, so a caller
            // that checks only Length == 0 to detect "no columns" will treat a miss as a
            // one-column result whose single name is an empty string.
            string[] emptyResult = new string[] { "" };
            // Every ToLower call and every LookupString call sits inside this try. If sectionName
            // is null, the first comparison throws a NullReferenceException. The empty catch below
            // swallows that, or any failure from LookupString, and control falls through to return
            // the fallback instead of propagating the error.
            try
            {
                // Versions are matched as exact integers, so 2003 and 2007 share every list below.
                // A value such as 2016 or 0 matches none of the three branches and goes straight
                // to the fallback.
                if (officeVersion == 2003 || officeVersion == 2007)
                {
                    // Both sides are lowered with ToLower, which uses the current culture, so
                    // "ABC" and "abc" compare equal. The key string is fetched again by
                    // LookupString for every comparison rather than cached. Example: for version
                    // 2007 and a section equal to LookupString(222372) in any letter case, the
                    // result is the seven names looked up from 1498, 237548, 237562, 1484, 1470,
                    // 1512 and 1362, in that order.
                    if (sectionName.ToLower() == IntegrityChecker.LookupString(222372).ToLower()) { return new string[] { IntegrityChecker.LookupString(1498), IntegrityChecker.LookupString(237548), IntegrityChecker.LookupString(237562), IntegrityChecker.LookupString(1484), IntegrityChecker.LookupString(1470), IntegrityChecker.LookupString(1512), IntegrityChecker.LookupString(1362) }; }
                    // Second section for 2003/2007. It returns three names in a fixed order, and
                    // callers that index into the array depend on that order. This is checked only
                    // after the 222372 comparison fails, so if two keys ever resolved to the same
                    // text, the earlier branch would win.
                    if (sectionName.ToLower() == IntegrityChecker.LookupString(210884).ToLower()) { return new string[] { IntegrityChecker.LookupString(1526), IntegrityChecker.LookupString(1540), IntegrityChecker.LookupString(1886) }; }
                    // Single-entry list. The same key and the same one name appear unchanged in
                    // the 2010 branch, so this section gives identical results for 2003, 2007 and
                    // 2010.
                    if (sectionName.ToLower() == IntegrityChecker.LookupString(226406).ToLower()) { return new string[] { IntegrityChecker.LookupString(221686) }; }
                    // Long list for section key 474. Some entries repeat: LookupString(222630)
                    // occurs in both the first and third rows, and 222952, 222518 and 222504 each
                    // occur a second time further down. The array can therefore hold the same name
                    // twice, and its length is larger than its count of distinct names. Any caller
                    // that builds a set or dictionary keyed by these names must allow for repeats.
                    if (sectionName.ToLower() == IntegrityChecker.LookupString(474).ToLower()) { return new string[] {
                        IntegrityChecker.LookupString(222504), IntegrityChecker.LookupString(222518), IntegrityChecker.LookupString(222532), IntegrityChecker.LookupString(222602), IntegrityChecker.LookupString(222616), IntegrityChecker.LookupString(222630),
                        IntegrityChecker.LookupString(222644), IntegrityChecker.LookupString(237576), IntegrityChecker.LookupString(222658), IntegrityChecker.LookupString(222672), IntegrityChecker.LookupString(222686), IntegrityChecker.LookupString(222700),
                        IntegrityChecker.LookupString(222630), IntegrityChecker.LookupString(223108), IntegrityChecker.LookupString(222714), IntegrityChecker.LookupString(222728), IntegrityChecker.LookupString(222742), IntegrityChecker.LookupString(222756),
                        IntegrityChecker.LookupString(222770), IntegrityChecker.LookupString(222784), IntegrityChecker.LookupString(222798), IntegrityChecker.LookupString(222840), IntegrityChecker.LookupString(222854), IntegrityChecker.LookupString(222882),
                        IntegrityChecker.LookupString(222910), IntegrityChecker.LookupString(222966), IntegrityChecker.LookupString(223022), IntegrityChecker.LookupString(223136), IntegrityChecker.LookupString(223370), IntegrityChecker.LookupString(223410),
                        IntegrityChecker.LookupString(223300), IntegrityChecker.LookupString(223872), IntegrityChecker.LookupString(223286), IntegrityChecker.LookupString(223886), IntegrityChecker.LookupString(222924), IntegrityChecker.LookupString(222952),
                        IntegrityChecker.LookupString(223066), IntegrityChecker.LookupString(223094), IntegrityChecker.LookupString(223122), IntegrityChecker.LookupString(223150), IntegrityChecker.LookupString(223164), IntegrityChecker.LookupString(222812),
                        IntegrityChecker.LookupString(222826), IntegrityChecker.LookupString(223178), IntegrityChecker.LookupString(223216), IntegrityChecker.LookupString(223244), IntegrityChecker.LookupString(223052), IntegrityChecker.LookupString(222896),
                        IntegrityChecker.LookupString(222952), IntegrityChecker.LookupString(222518), IntegrityChecker.LookupString(222504), IntegrityChecker.LookupString(223258), IntegrityChecker.LookupString(223314), IntegrityChecker.LookupString(223328),
                        IntegrityChecker.LookupString(223356), IntegrityChecker.LookupString(222560), IntegrityChecker.LookupString(222574), IntegrityChecker.LookupString(222588), IntegrityChecker.LookupString(222980), IntegrityChecker.LookupString(222938),
                        IntegrityChecker.LookupString(222490), IntegrityChecker.LookupString(223448), IntegrityChecker.LookupString(223462), IntegrityChecker.LookupString(223476), IntegrityChecker.LookupString(223490), IntegrityChecker.LookupString(223552),
                        IntegrityChecker.LookupString(223566), IntegrityChecker.LookupString(223580), IntegrityChecker.LookupString(223594), IntegrityChecker.LookupString(223608), IntegrityChecker.LookupString(223622), IntegrityChecker.LookupString(223636),
                        IntegrityChecker.LookupString(222994), IntegrityChecker.LookupString(223272), IntegrityChecker.LookupString(223342), IntegrityChecker.LookupString(223650), IntegrityChecker.LookupString(223664), IntegrityChecker.LookupString(223080),
                        IntegrityChecker.LookupString(223008), IntegrityChecker.LookupString(222868), IntegrityChecker.LookupString(223678), IntegrityChecker.LookupString(223714), IntegrityChecker.LookupString(222546), IntegrityChecker.LookupString(223728),
                        IntegrityChecker.LookupString(223742), IntegrityChecker.LookupString(223756), IntegrityChecker.LookupString(223770), IntegrityChecker.LookupString(223784), IntegrityChecker.LookupString(223798), IntegrityChecker.LookupString(223844),
                        IntegrityChecker.LookupString(237590)
                    }; }
                    // List for section key 454. It also carries a repeat, since
                    // LookupString(237662) occurs in the first and second rows. The same key 454
                    // is reused in the 2013 branch, but there it returns only a one-entry list, so
                    // the number of columns for this section depends heavily on the version passed
                    // in.
                    if (sectionName.ToLower() == IntegrityChecker.LookupString(454).ToLower()) { return new string[] {
                        IntegrityChecker.LookupString(237604), IntegrityChecker.LookupString(237620), IntegrityChecker.LookupString(237634), IntegrityChecker.LookupString(237648), IntegrityChecker.LookupString(237662), IntegrityChecker.LookupString(237676),
                        IntegrityChecker.LookupString(237690), IntegrityChecker.LookupString(237704), IntegrityChecker.LookupString(237718), IntegrityChecker.LookupString(237732), IntegrityChecker.LookupString(237746), IntegrityChecker.LookupString(237662),
                        IntegrityChecker.LookupString(237760), IntegrityChecker.LookupString(237774), IntegrityChecker.LookupString(237788), IntegrityChecker.LookupString(237802), IntegrityChecker.LookupString(237816), IntegrityChecker.LookupString(237830),
                        IntegrityChecker.LookupString(237844), IntegrityChecker.LookupString(237858), IntegrityChecker.LookupString(237872), IntegrityChecker.LookupString(237886), IntegrityChecker.LookupString(237900), IntegrityChecker.LookupString(237914),
                        IntegrityChecker.LookupString(237928), IntegrityChecker.LookupString(237942), IntegrityChecker.LookupString(237956), IntegrityChecker.LookupString(237970), IntegrityChecker.LookupString(237984), IntegrityChecker.LookupString(237998),
                        IntegrityChecker.LookupString(238012), IntegrityChecker.LookupString(238026), IntegrityChecker.LookupString(238040), IntegrityChecker.LookupString(238054), IntegrityChecker.LookupString(238068), IntegrityChecker.LookupString(238082),
                        IntegrityChecker.LookupString(238096), IntegrityChecker.LookupString(238110), IntegrityChecker.LookupString(238124), IntegrityChecker.LookupString(238138), IntegrityChecker.LookupString(238152), IntegrityChecker.LookupString(238166),
                        IntegrityChecker.LookupString(238180), IntegrityChecker.LookupString(238194), IntegrityChecker.LookupString(238208), IntegrityChecker.LookupString(238222), IntegrityChecker.LookupString(238236), IntegrityChecker.LookupString(238250),
                        IntegrityChecker.LookupString(238264), IntegrityChecker.LookupString(238278), IntegrityChecker.LookupString(238292), IntegrityChecker.LookupString(238306), IntegrityChecker.LookupString(238320), IntegrityChecker.LookupString(238334),
                        IntegrityChecker.LookupString(238348), IntegrityChecker.LookupString(238362), IntegrityChecker.LookupString(238376), IntegrityChecker.LookupString(238390), IntegrityChecker.LookupString(238404), IntegrityChecker.LookupString(238418),
                        IntegrityChecker.LookupString(238432), IntegrityChecker.LookupString(238446), IntegrityChecker.LookupString(238460), IntegrityChecker.LookupString(238474), IntegrityChecker.LookupString(238488), IntegrityChecker.LookupString(238502),
                        IntegrityChecker.LookupString(238516), IntegrityChecker.LookupString(238530), IntegrityChecker.LookupString(238544), IntegrityChecker.LookupString(238558), IntegrityChecker.LookupString(238572), IntegrityChecker.LookupString(238586),
                        IntegrityChecker.LookupString(238600), IntegrityChecker.LookupString(238614), IntegrityChecker.LookupString(238628), IntegrityChecker.LookupString(238642), IntegrityChecker.LookupString(238656), IntegrityChecker.LookupString(238670),
                        IntegrityChecker.LookupString(238684), IntegrityChecker.LookupString(238698), IntegrityChecker.LookupString(238712), IntegrityChecker.LookupString(238728), IntegrityChecker.LookupString(238744), IntegrityChecker.LookupString(238760),
                        IntegrityChecker.LookupString(238776), IntegrityChecker.LookupString(238790), IntegrityChecker.LookupString(238804), IntegrityChecker.LookupString(238818), IntegrityChecker.LookupString(238832), IntegrityChecker.LookupString(1876),
                        IntegrityChecker.LookupString(1732), IntegrityChecker.LookupString(1788), IntegrityChecker.LookupString(238846), IntegrityChecker.LookupString(238860), IntegrityChecker.LookupString(238874), IntegrityChecker.LookupString(1746),
                        IntegrityChecker.LookupString(238888), IntegrityChecker.LookupString(238902), IntegrityChecker.LookupString(238916), IntegrityChecker.LookupString(238930), IntegrityChecker.LookupString(13986), IntegrityChecker.LookupString(238944),
                        IntegrityChecker.LookupString(238958), IntegrityChecker.LookupString(238972), IntegrityChecker.LookupString(238986), IntegrityChecker.LookupString(239000), IntegrityChecker.LookupString(1760), IntegrityChecker.LookupString(239014),
                        IntegrityChecker.LookupString(239028), IntegrityChecker.LookupString(239042), IntegrityChecker.LookupString(239056), IntegrityChecker.LookupString(239070), IntegrityChecker.LookupString(239084), IntegrityChecker.LookupString(239098),
                        IntegrityChecker.LookupString(224046), IntegrityChecker.LookupString(224060), IntegrityChecker.LookupString(224182), IntegrityChecker.LookupString(225154), IntegrityChecker.LookupString(224908), IntegrityChecker.LookupString(224126),
                        IntegrityChecker.LookupString(224102), IntegrityChecker.LookupString(224518), IntegrityChecker.LookupString(224196), IntegrityChecker.LookupString(224294), IntegrityChecker.LookupString(224074), IntegrityChecker.LookupString(224088),
                        IntegrityChecker.LookupString(225000), IntegrityChecker.LookupString(239112), IntegrityChecker.LookupString(224308), IntegrityChecker.LookupString(224710), IntegrityChecker.LookupString(224724), IntegrityChecker.LookupString(225238),
                        IntegrityChecker.LookupString(225126), IntegrityChecker.LookupString(224238), IntegrityChecker.LookupString(225252), IntegrityChecker.LookupString(224752), IntegrityChecker.LookupString(225266), IntegrityChecker.LookupString(224350),
                        IntegrityChecker.LookupString(224364), IntegrityChecker.LookupString(224766), IntegrityChecker.LookupString(225112), IntegrityChecker.LookupString(224922), IntegrityChecker.LookupString(224936), IntegrityChecker.LookupString(224406),
                        IntegrityChecker.LookupString(224392), IntegrityChecker.LookupString(224378), IntegrityChecker.LookupString(224780), IntegrityChecker.LookupString(224794), IntegrityChecker.LookupString(225140), IntegrityChecker.LookupString(223522),
                        IntegrityChecker.LookupString(225280), IntegrityChecker.LookupString(225312), IntegrityChecker.LookupString(224448), IntegrityChecker.LookupString(224434), IntegrityChecker.LookupString(224462), IntegrityChecker.LookupString(224476),
                        IntegrityChecker.LookupString(224822), IntegrityChecker.LookupString(224836), IntegrityChecker.LookupString(224542), IntegrityChecker.LookupString(224490), IntegrityChecker.LookupString(224504)
                    }; }
                    // List for section key 225326, which also contains repeated lookups: 225474,
                    // 224140 and 225576 each appear twice. The 2013 branch has no case for this
                    // key, so only 2003, 2007 and 2010 get these names, and a 2013 request for
                    // this section returns the fallback.
                    if (sectionName.ToLower() == IntegrityChecker.LookupString(225326).ToLower()) { return new string[] {
                        IntegrityChecker.LookupString(225340), IntegrityChecker.LookupString(225376), IntegrityChecker.LookupString(225390), IntegrityChecker.LookupString(225404), IntegrityChecker.LookupString(225418), IntegrityChecker.LookupString(225432),
                        IntegrityChecker.LookupString(225446), IntegrityChecker.LookupString(225460), IntegrityChecker.LookupString(225474), IntegrityChecker.LookupString(224266), IntegrityChecker.LookupString(224710), IntegrityChecker.LookupString(225530),
                        IntegrityChecker.LookupString(225562), IntegrityChecker.LookupString(224140), IntegrityChecker.LookupString(225576), IntegrityChecker.LookupString(225590), IntegrityChecker.LookupString(224766), IntegrityChecker.LookupString(225604),
                        IntegrityChecker.LookupString(225618), IntegrityChecker.LookupString(225632), IntegrityChecker.LookupString(224336), IntegrityChecker.LookupString(225646), IntegrityChecker.LookupString(225688), IntegrityChecker.LookupString(225716),
                        IntegrityChecker.LookupString(222532), IntegrityChecker.LookupString(225730), IntegrityChecker.LookupString(223522), IntegrityChecker.LookupString(225758), IntegrityChecker.LookupString(225792), IntegrityChecker.LookupString(225836),
                        IntegrityChecker.LookupString(225474), IntegrityChecker.LookupString(225850), IntegrityChecker.LookupString(224140), IntegrityChecker.LookupString(225576), IntegrityChecker.LookupString(224350), IntegrityChecker.LookupString(225908),
                        IntegrityChecker.LookupString(223678), IntegrityChecker.LookupString(223370), IntegrityChecker.LookupString(225958), IntegrityChecker.LookupString(225992), IntegrityChecker.LookupString(226006), IntegrityChecker.LookupString(226020),
                        IntegrityChecker.LookupString(226034), IntegrityChecker.LookupString(226048), IntegrityChecker.LookupString(226062), IntegrityChecker.LookupString(226076), IntegrityChecker.LookupString(226088), IntegrityChecker.LookupString(225488),
                        IntegrityChecker.LookupString(225660), IntegrityChecker.LookupString(225502), IntegrityChecker.LookupString(225516), IntegrityChecker.LookupString(225674)
                    }; }
                }
                else if (officeVersion == 2010)
                {
                    // For 2010, this section returns whatever the ColumnKeys member yields instead
                    // of the seven-name list built inline for 2003/2007. The result therefore
                    // follows that member's contents rather than this method, and it can differ
                    // from the 2003/2007 answer for the same section name.
                    if (sectionName.ToLower() == IntegrityChecker.LookupString(222372).ToLower()) { string[] columnKeys = ColumnKeys; return columnKeys; }
                    // As above, the 2010 answer for key 210884 comes from the DefaultTableNames
                    // member instead of the three inline names used for 2003/2007.
                    if (sectionName.ToLower() == IntegrityChecker.LookupString(210884).ToLower()) { string[] tableNames = DefaultTableNames; return tableNames; }
                    // Same key and same single name as the 2003/2007 case, so results match across
                    // those three versions for this section.
                    if (sectionName.ToLower() == IntegrityChecker.LookupString(226406).ToLower()) { return new string[] { IntegrityChecker.LookupString(221686) }; }
                    // Same sequence of lookups, with the same repeats, as the 2003/2007 list for
                    // key 474. The two copies are written out separately, so editing only one
                    // makes 2007 and 2010 return different columns for this section.
                    if (sectionName.ToLower() == IntegrityChecker.LookupString(474).ToLower()) { return new string[] {
                        IntegrityChecker.LookupString(222504), IntegrityChecker.LookupString(222518), IntegrityChecker.LookupString(222532), IntegrityChecker.LookupString(222602), IntegrityChecker.LookupString(222616), IntegrityChecker.LookupString(222630),
                        IntegrityChecker.LookupString(222644), IntegrityChecker.LookupString(237576), IntegrityChecker.LookupString(222658), IntegrityChecker.LookupString(222672), IntegrityChecker.LookupString(222686), IntegrityChecker.LookupString(222700),
                        IntegrityChecker.LookupString(222630), IntegrityChecker.LookupString(223108), IntegrityChecker.LookupString(222714), IntegrityChecker.LookupString(222728), IntegrityChecker.LookupString(222742), IntegrityChecker.LookupString(222756),
                        IntegrityChecker.LookupString(222770), IntegrityChecker.LookupString(222784), IntegrityChecker.LookupString(222798), IntegrityChecker.LookupString(222840), IntegrityChecker.LookupString(222854), IntegrityChecker.LookupString(222882),
                        IntegrityChecker.LookupString(222910), IntegrityChecker.LookupString(222966), IntegrityChecker.LookupString(223022), IntegrityChecker.LookupString(223136), IntegrityChecker.LookupString(223370), IntegrityChecker.LookupString(223410),
                        IntegrityChecker.LookupString(223300), IntegrityChecker.LookupString(223872), IntegrityChecker.LookupString(223286), IntegrityChecker.LookupString(223886), IntegrityChecker.LookupString(222924), IntegrityChecker.LookupString(222952),
                        IntegrityChecker.LookupString(223066), IntegrityChecker.LookupString(223094), IntegrityChecker.LookupString(223122), IntegrityChecker.LookupString(223150), IntegrityChecker.LookupString(223164), IntegrityChecker.LookupString(222812),
                        IntegrityChecker.LookupString(222826), IntegrityChecker.LookupString(223178), IntegrityChecker.LookupString(223216), IntegrityChecker.LookupString(223244), IntegrityChecker.LookupString(223052), IntegrityChecker.LookupString(222896),
                        IntegrityChecker.LookupString(222952), IntegrityChecker.LookupString(222518), IntegrityChecker.LookupString(222504), IntegrityChecker.LookupString(223258), IntegrityChecker.LookupString(223314), IntegrityChecker.LookupString(223328),
                        IntegrityChecker.LookupString(223356), IntegrityChecker.LookupString(222560), IntegrityChecker.LookupString(222574), IntegrityChecker.LookupString(222588), IntegrityChecker.LookupString(222980), IntegrityChecker.LookupString(222938),
                        IntegrityChecker.LookupString(222490), IntegrityChecker.LookupString(223448), IntegrityChecker.LookupString(223462), IntegrityChecker.LookupString(223476), IntegrityChecker.LookupString(223490), IntegrityChecker.LookupString(223552),
                        IntegrityChecker.LookupString(223566), IntegrityChecker.LookupString(223580), IntegrityChecker.LookupString(223594), IntegrityChecker.LookupString(223608), IntegrityChecker.LookupString(223622), IntegrityChecker.LookupString(223636),
                        IntegrityChecker.LookupString(222994), IntegrityChecker.LookupString(223272), IntegrityChecker.LookupString(223342), IntegrityChecker.LookupString(223650), IntegrityChecker.LookupString(223664), IntegrityChecker.LookupString(223080),
                        IntegrityChecker.LookupString(223008), IntegrityChecker.LookupString(222868), IntegrityChecker.LookupString(223678), IntegrityChecker.LookupString(223714), IntegrityChecker.LookupString(222546), IntegrityChecker.LookupString(223728),
                        IntegrityChecker.LookupString(223742), IntegrityChecker.LookupString(223756), IntegrityChecker.LookupString(223770), IntegrityChecker.LookupString(223784), IntegrityChecker.LookupString(223798), IntegrityChecker.LookupString(223844),
                        IntegrityChecker.LookupString(237590)
                    }; }
                    // Same sequence of lookups as the 2003/2007 list for key 454, including the
                    // repeated 237662. As with the list above, a change made to only one copy
                    // makes the versions disagree.
                    if (sectionName.ToLower() == IntegrityChecker.LookupString(454).ToLower()) { return new string[] {
                        IntegrityChecker.LookupString(237604), IntegrityChecker.LookupString(237620), IntegrityChecker.LookupString(237634), IntegrityChecker.LookupString(237648), IntegrityChecker.LookupString(237662), IntegrityChecker.LookupString(237676),
                        IntegrityChecker.LookupString(237690), IntegrityChecker.LookupString(237704), IntegrityChecker.LookupString(237718), IntegrityChecker.LookupString(237732), IntegrityChecker.LookupString(237746), IntegrityChecker.LookupString(237662),
                        IntegrityChecker.LookupString(237760), IntegrityChecker.LookupString(237774), IntegrityChecker.LookupString(237788), IntegrityChecker.LookupString(237802), IntegrityChecker.LookupString(237816), IntegrityChecker.LookupString(237830),
                        IntegrityChecker.LookupString(237844), IntegrityChecker.LookupString(237858), IntegrityChecker.LookupString(237872), IntegrityChecker.LookupString(237886), IntegrityChecker.LookupString(237900), IntegrityChecker.LookupString(237914),
                        IntegrityChecker.LookupString(237928), IntegrityChecker.LookupString(237942), IntegrityChecker.LookupString(237956), IntegrityChecker.LookupString(237970), IntegrityChecker.LookupString(237984), IntegrityChecker.LookupString(237998),
                        IntegrityChecker.LookupString(238012), IntegrityChecker.LookupString(238026), IntegrityChecker.LookupString(238040), IntegrityChecker.LookupString(238054), IntegrityChecker.LookupString(238068), IntegrityChecker.LookupString(238082),
                        IntegrityChecker.LookupString(238096), IntegrityChecker.LookupString(238110), IntegrityChecker.LookupString(238124), IntegrityChecker.LookupString(238138), IntegrityChecker.LookupString(238152), IntegrityChecker.LookupString(238166),
                        IntegrityChecker.LookupString(238180), IntegrityChecker.LookupString(238194), IntegrityChecker.LookupString(238208), IntegrityChecker.LookupString(238222), IntegrityChecker.LookupString(238236), IntegrityChecker.LookupString(238250),
                        IntegrityChecker.LookupString(238264), IntegrityChecker.LookupString(238278), IntegrityChecker.LookupString(238292), IntegrityChecker.LookupString(238306), IntegrityChecker.LookupString(238320), IntegrityChecker.LookupString(238334),
                        IntegrityChecker.LookupString(238348), IntegrityChecker.LookupString(238362), IntegrityChecker.LookupString(238376), IntegrityChecker.LookupString(238390), IntegrityChecker.LookupString(238404), IntegrityChecker.LookupString(238418),
                        IntegrityChecker.LookupString(238432), IntegrityChecker.LookupString(238446), IntegrityChecker.LookupString(238460), IntegrityChecker.LookupString(238474), IntegrityChecker.LookupString(238488), IntegrityChecker.LookupString(238502),
                        IntegrityChecker.LookupString(238516), IntegrityChecker.LookupString(238530), IntegrityChecker.LookupString(238544), IntegrityChecker.LookupString(238558), IntegrityChecker.LookupString(238572), IntegrityChecker.LookupString(238586),
                        IntegrityChecker.LookupString(238600), IntegrityChecker.LookupString(238614), IntegrityChecker.LookupString(238628), IntegrityChecker.LookupString(238642), IntegrityChecker.LookupString(238656), IntegrityChecker.LookupString(238670),
                        IntegrityChecker.LookupString(238684), IntegrityChecker.LookupString(238698), IntegrityChecker.LookupString(238712), IntegrityChecker.LookupString(238728), IntegrityChecker.LookupString(238744), IntegrityChecker.LookupString(238760),
                        IntegrityChecker.LookupString(238776), IntegrityChecker.LookupString(238790), IntegrityChecker.LookupString(238804), IntegrityChecker.LookupString(238818), IntegrityChecker.LookupString(238832), IntegrityChecker.LookupString(1876),
                        IntegrityChecker.LookupString(1732), IntegrityChecker.LookupString(1788), IntegrityChecker.LookupString(238846), IntegrityChecker.LookupString(238860), IntegrityChecker.LookupString(238874), IntegrityChecker.LookupString(1746),
                        IntegrityChecker.LookupString(238888), IntegrityChecker.LookupString(238902), IntegrityChecker.LookupString(238916), IntegrityChecker.LookupString(238930), IntegrityChecker.LookupString(13986), IntegrityChecker.LookupString(238944),
                        IntegrityChecker.LookupString(238958), IntegrityChecker.LookupString(238972), IntegrityChecker.LookupString(238986), IntegrityChecker.LookupString(239000), IntegrityChecker.LookupString(1760), IntegrityChecker.LookupString(239014),
                        IntegrityChecker.LookupString(239028), IntegrityChecker.LookupString(239042), IntegrityChecker.LookupString(239056), IntegrityChecker.LookupString(239070), IntegrityChecker.LookupString(239084), IntegrityChecker.LookupString(239098),
                        IntegrityChecker.LookupString(224046), IntegrityChecker.LookupString(224060), IntegrityChecker.LookupString(224182), IntegrityChecker.LookupString(225154), IntegrityChecker.LookupString(224908), IntegrityChecker.LookupString(224126),
                        IntegrityChecker.LookupString(224102), IntegrityChecker.LookupString(224518), IntegrityChecker.LookupString(224196), IntegrityChecker.LookupString(224294), IntegrityChecker.LookupString(224074), IntegrityChecker.LookupString(224088),
                        IntegrityChecker.LookupString(225000), IntegrityChecker.LookupString(239112), IntegrityChecker.LookupString(224308), IntegrityChecker.LookupString(224710), IntegrityChecker.LookupString(224724), IntegrityChecker.LookupString(225238),
                        IntegrityChecker.LookupString(225126), IntegrityChecker.LookupString(224238), IntegrityChecker.LookupString(225252), IntegrityChecker.LookupString(224752), IntegrityChecker.LookupString(225266), IntegrityChecker.LookupString(224350),
                        IntegrityChecker.LookupString(224364), IntegrityChecker.LookupString(224766), IntegrityChecker.LookupString(225112), IntegrityChecker.LookupString(224922), IntegrityChecker.LookupString(224936), IntegrityChecker.LookupString(224406),
                        IntegrityChecker.LookupString(224392), IntegrityChecker.LookupString(224378), IntegrityChecker.LookupString(224780), IntegrityChecker.LookupString(224794), IntegrityChecker.LookupString(225140), IntegrityChecker.LookupString(223522),
                        IntegrityChecker.LookupString(225280), IntegrityChecker.LookupString(225312), IntegrityChecker.LookupString(224448), IntegrityChecker.LookupString(224434), IntegrityChecker.LookupString(224462), IntegrityChecker.LookupString(224476),
                        IntegrityChecker.LookupString(224822), IntegrityChecker.LookupString(224836), IntegrityChecker.LookupString(224542), IntegrityChecker.LookupString(224490), IntegrityChecker.LookupString(224504)
                    }; }
                    // Same sequence of lookups as the 2003/2007 list for key 225326, including its
                    // repeated entries. If the section name matches none of the six 2010 keys,
                    // control leaves the branch and returns the fallback.
                    if (sectionName.ToLower() == IntegrityChecker.LookupString(225326).ToLower()) { return new string[] {
                        IntegrityChecker.LookupString(225340), IntegrityChecker.LookupString(225376), IntegrityChecker.LookupString(225390), IntegrityChecker.LookupString(225404), IntegrityChecker.LookupString(225418), IntegrityChecker.LookupString(225432),
                        IntegrityChecker.LookupString(225446), IntegrityChecker.LookupString(225460), IntegrityChecker.LookupString(225474), IntegrityChecker.LookupString(224266), IntegrityChecker.LookupString(224710), IntegrityChecker.LookupString(225530),
                        IntegrityChecker.LookupString(225562), IntegrityChecker.LookupString(224140), IntegrityChecker.LookupString(225576), IntegrityChecker.LookupString(225590), IntegrityChecker.LookupString(224766), IntegrityChecker.LookupString(225604),
                        IntegrityChecker.LookupString(225618), IntegrityChecker.LookupString(225632), IntegrityChecker.LookupString(224336), IntegrityChecker.LookupString(225646), IntegrityChecker.LookupString(225688), IntegrityChecker.LookupString(225716),
                        IntegrityChecker.LookupString(222532), IntegrityChecker.LookupString(225730), IntegrityChecker.LookupString(223522), IntegrityChecker.LookupString(225758), IntegrityChecker.LookupString(225792), IntegrityChecker.LookupString(225836),
                        IntegrityChecker.LookupString(225474), IntegrityChecker.LookupString(225850), IntegrityChecker.LookupString(224140), IntegrityChecker.LookupString(225576), IntegrityChecker.LookupString(224350), IntegrityChecker.LookupString(225908),
                        IntegrityChecker.LookupString(223678), IntegrityChecker.LookupString(223370), IntegrityChecker.LookupString(225958), IntegrityChecker.LookupString(225992), IntegrityChecker.LookupString(226006), IntegrityChecker.LookupString(226020),
                        IntegrityChecker.LookupString(226034), IntegrityChecker.LookupString(226048), IntegrityChecker.LookupString(226062), IntegrityChecker.LookupString(226076), IntegrityChecker.LookupString(226088), IntegrityChecker.LookupString(225488),
                        IntegrityChecker.LookupString(225660), IntegrityChecker.LookupString(225502), IntegrityChecker.LookupString(225516), IntegrityChecker.LookupString(225674)
                    }; }
                }
                else if (officeVersion == 2013)
                {
                    // The 2013 table handles only three sections: keys 222372, 474 and 454.
                    // Requests for 210884, 226406 or 225326 with version 2013 find no match and
                    // return the fallback. This section yields three names, looked up from 226260,
                    // 1446 and 226240.
                    if (sectionName.ToLower() == IntegrityChecker.LookupString(222372).ToLower()) { return new string[] { IntegrityChecker.LookupString(226260), IntegrityChecker.LookupString(1446), IntegrityChecker.LookupString(226240) }; }
                    // Two names, in the order 274 then 232. The 274 lookup is also the sole entry
                    // for key 454 just below, so both 2013 sections share that first name.
                    if (sectionName.ToLower() == IntegrityChecker.LookupString(474).ToLower()) { return new string[] { IntegrityChecker.LookupString(274), IntegrityChecker.LookupString(232) }; }
                    // Single-entry list for 2013. Compare with the long list returned for the same
                    // key under 2003, 2007 and 2010.
                    if (sectionName.ToLower() == IntegrityChecker.LookupString(454).ToLower()) { return new string[] { IntegrityChecker.LookupString(274) }; }
                }
            }
            catch { }
            // Reached in three cases: a known version with an unmatched section, an unlisted
            // version, or an exception swallowed by the catch. Example: officeVersion 2016 with
            // any sectionName skips every branch and returns the array holding one empty string,
            // and so does sectionName null with version 2007, after the first ToLower throws.
            return emptyResult;
        }
    }
}
