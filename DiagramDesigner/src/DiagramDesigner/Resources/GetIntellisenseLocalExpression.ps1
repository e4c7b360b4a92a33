# Completion list of the expression editor: as the console's, for {{TYPE}} followed by the
# members {{MEMBERS}} (separated by ';').
$__isClass = [bool]::Parse('{{ISCLASS}}')
$__isStatic = [bool]::Parse('{{ISSTATIC}}')
$__lines = @('{{GetIntellisense}}')
try {
    if ($__isClass) { $__value = {{TYPE}} -as [type] } else { $__value = {{TYPE}} }
    foreach ($__m in ({{MEMBERS}} -split ';')) { if ($__m) { $__value = $__value.$__m } }
    if ($__isClass -or $__isStatic) { $__members = Get-Member -InputObject $__value -Static }
    else { $__members = Get-Member -InputObject $__value }
    $__lines += $__members | Where-Object { $_.MemberType -like '*Property' } | Sort-Object Name -Unique | ForEach-Object { "$($_.Name)|$($_.Definition)" }
    $__lines += '---'
    $__lines += $__members | Where-Object { $_.MemberType -eq 'Method' } | Sort-Object Name -Unique | ForEach-Object { "$($_.Name)|$($_.Definition)" }
} catch { }
$__lines -join [Environment]::NewLine
